/*
 * Limit row for a characteristic and a byte program number, holding max cycles plus high and low
 * doubles for both distance and force.
 */
namespace RallaRex.Database.Interfaces.Model.GetBuild
{
    public class PressLimit
    {
        public string StdCharName { get; set; }
        public byte ProgramNumber { get; set; }
        public int MaxCycles { get; set; }
        public double DistHighLimit { get; set; }
        public double DistLowLimit { get; set; }
        public double ForceHighLimit { get; set; }
        public double ForceLowLimit { get; set; }
    }
}
