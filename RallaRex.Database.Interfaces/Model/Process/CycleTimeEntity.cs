/*
 * Pairs a cycle time with the part type, part type family and area it belongs to, storing each
 * both as an id and as an object. TestingDefault assembles a sample from those classes' own
 * TestingDefault factories with a cycle time of 1.0.
 */
#region

using RallaRex.Database.Interfaces.Model.Core;

#endregion

// ReSharper disable once CheckNamespace
namespace RallaRex.Database.Interfaces.Model.Process
{
    public class CycleTimeEntity
    {
        /// <summary>
        /// Each nested factory call builds a new object, so nested timestamps come from the local
        /// clock at that moment.
        /// </summary>
        public static CycleTimeEntity TestingDefault()
        {
            return new CycleTimeEntity
            {
                PartTypeId = short.MinValue,
                PartType = PartType.TestingDefault(),
                PartTypeFamilyId = short.MinValue,
                PartTypeFamily = PartTypeFamily.TestingDefault(),
                AreaId = short.MinValue,
                Area = Area.TestingDefault(),
                CycleTime = 1.0
            };
        }

        public short PartTypeId { get; set; }
        public PartType PartType { get; set; }
        public short PartTypeFamilyId { get; set; }
        public PartTypeFamily PartTypeFamily { get; set; }
        public short AreaId { get; set; }
        public Area Area { get; set; }
        public double CycleTime { get; set; }
    }
}
