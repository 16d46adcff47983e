/*
 * Limit row for a characteristic and a byte program number, holding max cycles, a rundown count,
 * and high and low doubles for both torque and angle.
 */
namespace RallaRex.Database.Interfaces.Model.GetBuild
{
    public class RundownLimit
    {
        public string StdCharName { get; set; }
        public byte ProgramNumber { get; set; }
        public int MaxCycles { get; set; }
        public byte NumberOfRundowns { get; set; }
        public double TrqHighLimit { get; set; }
        public double TrqLowLimit { get; set; }
        public double AngHighLimit { get; set; }
        public double AngLowLimit { get; set; }
    }
}
