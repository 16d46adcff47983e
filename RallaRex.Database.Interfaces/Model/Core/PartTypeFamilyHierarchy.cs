/*
 * Links a part type family to a part type. PartTypeId is nullable, so a row can name a family
 * without any part type.
 */
#region


#endregion

namespace RallaRex.Database.Interfaces.Model.Core
{
    public class PartTypeFamilyHierarchy
    {
        public short PartTypeFamilyId { get; set; }
        public PartTypeFamily PartTypeFamily { get; set; }
        public short? PartTypeId { get; set; }
        public PartType PartType { get; set; }

    }

#pragma warning disable 612
#pragma warning restore 612
}
