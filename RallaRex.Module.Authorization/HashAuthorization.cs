/*
 * Holds a PBKDF2 iteration count and the Base64 salt-plus-hash string.
 */
namespace RallaRex.Module.Authorization
{
    public class HashAuthorization
    {
        public int Iterations { get; set; }
        public string Hash { get; set; }
    }
}
