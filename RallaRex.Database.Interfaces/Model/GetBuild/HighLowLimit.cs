/*
 * Limit row returned by IHighLowLimitService, with a characteristic name, max cycles, and a high
 * and a low double.
 */
namespace RallaRex.Database.Interfaces.Model.GetBuild
{
    public class HighLowLimit
    {
        public string StdCharName { get; set; }
        public int MaxCycles { get; set; }
        public double HighLimit { get; set; }
        public double LowLimit { get; set; }
    }
}
