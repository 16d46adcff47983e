/*
 * Name constants for the value status and serial number status regions.
 */
namespace RallaRex.Module.Quality
{
    public class QualityRegionNames
    {
        public const string ValueStatusRegion = "ValueStatusRegion";
        public const string SerialNumberStatusRegion = "SerialNumberStatusRegion";
    }
}
