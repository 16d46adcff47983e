/*
 * Three settable strings for a domain, user name and password, with no validation.
 */
namespace RallaRex.Interfaces.Models
{
    public class Impersonate
    {
        public string Domain { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
