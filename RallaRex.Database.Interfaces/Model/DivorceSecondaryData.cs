/*
 * Name-value pair of strings, both settable and null until assigned.
 */
namespace RallaRex.Database.Interfaces.Model
{
    public class DivorceSecondaryData
    {
        public string StdCharName { get; set; }
        public string StdCharValue { get; set; }
    }
}
