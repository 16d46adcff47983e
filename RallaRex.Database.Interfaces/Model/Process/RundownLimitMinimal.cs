/*
 * Holds torque and angle high and low limits, a program number, max cycles and a rundown count for
 * a characteristic in an area, with nullable part type and route ids. TestingDefault builds a full
 * sample with limits of 1.0 and -1.0. Default builds an id-only instance with limits of 0.1 and
 * -0.1.
 */
#region

using RallaRex.Database.Interfaces.Model.Core;

#endregion

// ReSharper disable once CheckNamespace
namespace RallaRex.Database.Interfaces.Model.Process
{
    public class RundownLimitMinimal
    {
        /// <summary>
        /// Nested objects come from each class's own TestingDefault, and PartTypeFamily is left
        /// null. NumberOfRundowns is 1, while ProgramNumber and MaxCycles are 0.
        /// </summary>
        public static RundownLimitMinimal TestingDefault()
        {
            return new RundownLimitMinimal
            {
                AreaId = short.MinValue,
                Area = Area.TestingDefault(),
                PartTypeId = short.MinValue,
                PartType = PartType.TestingDefault(),
                StdCharId = short.MinValue,
                StdChar = NumericStdChar.TestingDefault(),
                RouteId = short.MinValue,
                Route = Route.TestingDefault(),
                ProgramNumber = byte.MinValue,
                MaxCycles = byte.MinValue,
                NumberOfRundowns = 1,
                AngHighLimit = 1.0,
                AngLowLimit = -1.0,
                TrqHighLimit = 1.0,
                TrqLowLimit = -1.0
            };
        }

        /// <summary>
        /// Takes only the area and characteristic ids, so part type, route and all objects stay
        /// null. As in TestingDefault, NumberOfRundowns is 1 and ProgramNumber and MaxCycles are 0.
        /// </summary>
        public static RundownLimitMinimal Default(short areaId, short stdCharId)
        {
            return new RundownLimitMinimal
            {
                AreaId = areaId,
                StdCharId = stdCharId,
                ProgramNumber = 0,
                MaxCycles = 0,
                NumberOfRundowns = 1,
                AngHighLimit = 0.1,
                AngLowLimit = -0.1,
                TrqHighLimit = 0.1,
                TrqLowLimit = -0.1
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
        public byte ProgramNumber { get; set; }
        public byte MaxCycles { get; set; }
        public byte NumberOfRundowns { get; set; }
        public double AngHighLimit { get; set; }
        public double AngLowLimit { get; set; }
        public double TrqHighLimit { get; set; }
        public double TrqLowLimit { get; set; }
    }
}
