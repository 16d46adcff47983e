/*
 * Holds force and distance high and low limits, a program number and max cycles for a
 * characteristic in an area, with nullable part type and route ids. Both factories use the same
 * limits of 0.1 and -0.1. They differ only in which ids and related objects they fill.
 */
#region

using RallaRex.Database.Interfaces.Model.Core;

#endregion

// ReSharper disable once CheckNamespace
namespace RallaRex.Database.Interfaces.Model.Process
{
    public class PressLimitMinimal
    {
        /// <summary>
        /// Sets short.MinValue for every id, 0 for ProgramNumber and MaxCycles, and nested
        /// TestingDefault objects, while PartTypeFamily stays null.
        /// </summary>
        public static PressLimitMinimal TestingDefault()
        {
            return new PressLimitMinimal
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
                ForceHighLimit = 0.1,
                ForceLowLimit = -0.1,
                DistHighLimit = 0.1,
                DistLowLimit = -0.1
            };
        }

        /// <summary>
        /// Only areaId and stdCharId come from the caller. PartTypeId and RouteId stay null, and
        /// all object properties remain null.
        /// </summary>
        public static PressLimitMinimal Default(short areaId, short stdCharId)
        {
            return new PressLimitMinimal
            {
                AreaId = areaId,
                StdCharId = stdCharId,
                ProgramNumber = 0,
                MaxCycles = 0,
                ForceHighLimit = 0.1,
                ForceLowLimit = -0.1,
                DistHighLimit = 0.1,
                DistLowLimit = -0.1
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
        public double ForceHighLimit { get; set; }
        public double ForceLowLimit { get; set; }
        public double DistHighLimit { get; set; }
        public double DistLowLimit { get; set; }
    }
}
