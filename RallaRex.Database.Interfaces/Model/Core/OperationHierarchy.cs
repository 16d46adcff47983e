/*
 * Links an operation to an area by their ids, with a property holding each side's full object.
 */
namespace RallaRex.Database.Interfaces.Model.Core
{
    public class OperationHierarchy
    {
        public short OperationId { get; set; }
        public Operation Operation { get; set; }
        public short AreaId { get; set; }
        public Area Area { get; set; }
    }
}
