/*
 * Names for a parameter region and a report region, each equal to its constant's name.
 */
namespace RallaRex.Module.Reporting
{
    public class ReportRegionNames
    {
        public const string ParameterRegion = "ParameterRegion";

        public const string ReportRegion = "ReportRegion";
    }
}
