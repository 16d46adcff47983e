/*
 * Plain data holder pairing a cycle id with an area id and description.
 */
namespace RallaRex.Module.Quality
{
    public class Cycle
    {
        public int CycleId { get; set; }

        public short AreaId { get; set; }

        public string AreaDesc { get; set; }
    }
}
