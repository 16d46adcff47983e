/*
 * Holds one visibility flag for each of ten grid columns; every flag starts as true except the
 * operation column's flag.
 */
namespace RallaRex.Module.Teardown
{
    public class TeardownSettings
    {
        /// <summary>
        /// Starts false, so the operation column stays hidden until this is set to true.
        /// </summary>
        public bool IsOperationColumnVisible { get; set; } = false;

        public bool IsSerialNumberColumnVisible { get; set; } = true;

        public bool IsAreaColumnVisible { get; set; } = true;

        public bool IsRoutingEnforcementColumnVisible { get; set; } = true;

        public bool IsCycleStartTimestampColumnVisible { get; set; } = true;

        public bool IsCycleEndTimestampColumnVisible { get; set; } = true;

        public bool IsRoutingCycleStatusColumnVisible { get; set; } = true;
        
        public bool IsAttemptColumnVisible { get; set; } = true;

        public bool IsAttemptsRemainingColumnVisible { get; set; } = true;

        public bool IsRejectReasonColumnVisible { get; set; } = true;
    }
}
