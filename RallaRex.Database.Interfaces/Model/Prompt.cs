/*
 * Prompt record holding a key, a header and a message text.
 */
namespace RallaRex.Database.Interfaces.Model
{
    public class Prompt
    {
        public string PromptKey { get; set; }
        public string PromptHeader { get; set; }
        public string PromptMessage { get; set; }
    }
}
