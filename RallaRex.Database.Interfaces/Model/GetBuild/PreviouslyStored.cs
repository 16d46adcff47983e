/*
 * Name and value string pair with a shared Default whose strings are both empty. Default has
 * public setters, so edits to it reach every user.
 */
namespace RallaRex.Database.Interfaces.Model.GetBuild
{
    public class PreviouslyStored
    {
        public static readonly PreviouslyStored Default = new PreviouslyStored
        {
            StdCharName = string.Empty,
            StdCharValue = string.Empty
        };

        public string StdCharName { get; set; }
        public string StdCharValue { get; set; }
    }
}
