/*
 * Keeps the hub address given at construction as the read-only Url that IHubConnectionSettings
 * requires.
 */
namespace RallaRex.Interfaces.Models
{
    public class HubConnectionSettings : IHubConnectionSettings
    {
        public HubConnectionSettings(string url)
        {
            this.Url = url;
        }

        public string Url { get; }
    }
}
