/*
 * Holds a target value, a tolerance and max cycles for a characteristic in an area, with nullable
 * part type and route ids. The factories fill different numbers: TestingDefault sets target 1.0
 * and tolerance -1.0, while Default sets target 0.0 and tolerance 0.1.
 */
#region

using RallaRex.Database.Interfaces.Model.Core;

#endregion

// ReSharper disable once CheckNamespace
namespace RallaRex.Database.Interfaces.Model.Process
{
    public class TargetToleranceLimitMinimal
    {
        /// <summary>
        /// Nested objects come from each class's own TestingDefault, and PartTypeFamily stays null;
        /// every id is short.MinValue and MaxCycles is 0.
        /// </summary>
        public static TargetToleranceLimitMinimal TestingDefault()
        {
            return new TargetToleranceLimitMinimal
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
                TargetLimit = 1.0,
                ToleranceLimit = -1.0
            };
        }

        /// <summary>
        /// Only the two ids are taken from the arguments, so PartTypeId, RouteId and all object
        /// properties remain null, and MaxCycles is 0.
        /// </summary>
        public static TargetToleranceLimitMinimal Default(short areaId, short stdCharId)
        {
            return new TargetToleranceLimitMinimal
            {
                AreaId = areaId,
                StdCharId = stdCharId,
                MaxCycles = 0,
                TargetLimit = 0.0,
                ToleranceLimit = 0.1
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
        public double TargetLimit { get; set; }
        public double ToleranceLimit { get; set; }
    }
}
