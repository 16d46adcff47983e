/*
 * Plain data record pairing an operation and area id with a name and level.
 */
namespace RallaRex.Module.Stream
{
    public class AreaHierarchy
    {
        public short OperationId { get; set; }
        public short AreaId { get; set; }
        public string AreaName { get; set; }
        public int Level { get; set; }
    }
}
