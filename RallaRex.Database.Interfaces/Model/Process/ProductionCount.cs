/*
 * Holds reject paypoint, good paypoint and bottleneck flags for an area and a part type, with ids
 * and objects for area, part type and family. TestingDefault gives a sample with all three flags
 * false.
 */
#region

using RallaRex.Database.Interfaces.Model.Core;

#endregion

// ReSharper disable once CheckNamespace
namespace RallaRex.Database.Interfaces.Model.Process
{
    public class ProductionCount
    {
        /// <summary>
        /// Sets PartTypeFamilyId to short.MinValue but leaves the PartTypeFamily object null, while
        /// Area and PartType get their TestingDefault objects.
        /// </summary>
        public static ProductionCount TestingDefault()
        {
            return new ProductionCount
            {
                AreaId = short.MinValue,
                Area = Area.TestingDefault(),
                PartTypeFamilyId = short.MinValue,
                PartTypeId = short.MinValue,
                PartType = PartType.TestingDefault(),
                IsRejectPaypoint = false,
                IsGoodPaypoint = false,
                IsBottleneck = false
            };
        }

        public short PartTypeId { get; set; }
        public PartType PartType { get; set; }
        public short PartTypeFamilyId { get; set; }
        public PartTypeFamily PartTypeFamily { get; set; }
        public short AreaId { get; set; }
        public Area Area { get; set; }
        public bool IsRejectPaypoint { get; set; }
        public bool IsGoodPaypoint { get; set; }
        public bool IsBottleneck { get; set; }
    }
}
