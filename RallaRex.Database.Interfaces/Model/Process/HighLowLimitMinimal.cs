/*
 * Holds decimal high and low limits and a max cycle count for a characteristic in an area, with
 * nullable part type and route ids and object properties alongside the ids. TestingDefault builds
 * a full sample with limits of 1 and -1. Default builds an id-only instance with limits of 0.1 and
 * -0.1.
 */
#region

using RallaRex.Database.Interfaces.Model.Core;

#endregion

// ReSharper disable once CheckNamespace
namespace RallaRex.Database.Interfaces.Model.Process
{
    public class HighLowLimitMinimal
    {
        /// <summary>
        /// Uses short.MinValue for every id, MaxCycles 0 and nested TestingDefault objects, while
        /// PartTypeFamily is never set and stays null.
        /// </summary>
        public static HighLowLimitMinimal TestingDefault()
        {
            return new HighLowLimitMinimal
            {
                AreaId = short.MinValue,
                Area = Area.TestingDefault(),
                PartTypeId = short.MinValue,
                PartType = PartType.TestingDefault(),
                StdCharId = short.MinValue,
                StdChar = NumericStdChar.TestingDefault(),
                RouteId = short.MinValue,
                Route = Route.TestingDefault(),
                MaxCycles = byte.MinValue,
                HighLimit = 1m,
                LowLimit = -1m
            };
        }

        /// <summary>
        /// Only the two ids come from the caller, so PartTypeId, RouteId and all object properties
        /// stay null. For example, Default(3, 7) gives AreaId 3, StdCharId 7, MaxCycles 0 and
        /// limits 0.1 and -0.1.
        /// </summary>
        public static HighLowLimitMinimal Default(short areaId, short stdCharId)
        {
            return new HighLowLimitMinimal
            {
                AreaId = areaId,
                StdCharId = stdCharId,
                MaxCycles = 0,
                HighLimit = .1m,
                LowLimit = -.1m
            };
        }

        public short AreaId { get; set; }
        public Area Area { get; set; }
        public short? PartTypeId { get; set; }
        public PartType PartType { get; set; }
        public PartTypeFamily PartTypeFamily { get; set; }
        public short StdCharId { get; set; }
        public NumericStdChar StdChar { get; set; }
        public short? RouteId { get; set; }
        public Route Route { get; set; }
        public byte MaxCycles { get; set; }
        public decimal HighLimit { get; set; }
        public decimal LowLimit { get; set; }
    }
}
