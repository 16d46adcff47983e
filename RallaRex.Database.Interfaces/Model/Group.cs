/*
 * Group record with a short id, a name and a description, all settable.
 */
using Unity;

namespace RallaRex.Database.Interfaces.Model
{
    public class Group
    {
        public short GroupId { get; set; }
        public string GroupName { get; set; }
        public string GroupDesc { get; set; }
    }
}
