/*
 * Name and value pair of strings for a characteristic, the item type IDefiningService returns.
 */
namespace RallaRex.Database.Interfaces.Model.GetBuild
{
    public class DefiningValue
    {
        public string StdCharName { get; set; }
        public string StdCharValue { get; set; }
    }
}
