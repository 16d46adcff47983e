/*
 * Routing rule for a part type in an area on a route. It holds ids with their matching objects, an
 * enforcement mode, rework, cooldown and cure limits, and one switch for each enforced check.
 */
using Unity;
using RallaRex.Database.Interfaces.Enums;
using RallaRex.Database.Interfaces.Model.Core;

namespace RallaRex.Database.Interfaces.Model
{
    public class Routing
    {
        /// <summary>
        /// Builds a new instance on each call. Every id is short.MinValue, Area, PartType and Route
        /// come from their testing defaults, and PartTypeFamily is left null. Enforcement is B, all
        /// limits are zero and every Enforce flag is off.
        /// </summary>
        public static Routing TestingDefault()
        {
            return new Routing
            {
                AreaId = short.MinValue, Area = Area.TestingDefault(),
                PartTypeId = short.MinValue, PartType = PartType.TestingDefault(), PartTypeFamilyId = short.MinValue, 
                RouteId = short.MinValue, Route = Route.TestingDefault(),
                RouteEnforcement = RoutingEnforcement.B, 
                MaxReworkAttempts = 0, 
                CycleCooldownTime = 0.0M, 
                PrevOperationCureTime = 0.0M,
                EnforceAlreadyCompleted = false,
                EnforceRejectedByOperation = false,
                EnforcePreviouslyRejected = false,
                EnforceMaxReworkAttempts = false,
                EnforceCycleCooldownTime = false,
                EnforcePrevOperationCureTime = false
            };
        }

        /// <summary>
        /// Each id sits beside its object, and nothing here keeps the two in step, so setting one
        /// leaves the other unchanged.
        /// </summary>
        public short PartTypeId { get; set; }
        public PartType PartType { get; set; }
        public short PartTypeFamilyId { get; set; }
        public PartTypeFamily PartTypeFamily { get; set; }

        public short AreaId { get; set; }
        public Area Area { get; set; }

        public short RouteId { get; set; }
        public Route Route { get; set; }

        public RoutingEnforcement RouteEnforcement { get; set; }
        /// <summary>
        /// MaxReworkAttempts is a byte, so it ranges from 0 to 255; the cooldown and cure times are
        /// decimals.
        /// </summary>
        public byte MaxReworkAttempts { get; set; }
        public decimal CycleCooldownTime { get; set; }
        public decimal PrevOperationCureTime { get; set; }

        public bool EnforceAlreadyCompleted { get; set; }
        public bool EnforceRejectedByOperation { get; set; }
        public bool EnforcePreviouslyRejected { get; set; }
        public bool EnforceMaxReworkAttempts { get; set; }
        public bool EnforceCycleCooldownTime { get; set; }
        public bool EnforcePrevOperationCureTime { get; set; }
    }
}
