/*
 * Limit row holding a characteristic name, max cycles, and a target value and a tolerance value as
 * doubles.
 */
namespace RallaRex.Database.Interfaces.Model.GetBuild
{
    public class TargetToleranceLimit
    {
        public string StdCharName { get; set; }
        public int MaxCycles { get; set; }
        public double TargetLimit { get; set; }
        public double ToleranceLimit { get; set; }
    }
}
