/*
 * Flattens a RoutingOverride into plain settable properties for display, with no change
 * notification. The values are copied once in the constructor.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using RallaRex.Database.Interfaces.Enums;
using RallaRex.Database.Interfaces.Model;

namespace RallaRex.Module.Quality.ViewModels.Wrappers
{
    public class RoutingResetViewModelWrapper
    {
        /// <summary>
        /// A null routing throws NullReferenceException on the first member access.
        /// </summary>
        public RoutingResetViewModelWrapper(RoutingOverride routing)
        {
            CycleId = routing.CycleId;
            OperationDesc = routing.OperationDesc;
            AreaDesc = routing.AreaDesc;
            SerialNumber = routing.SerialNumber;
            RouteEnforcement = routing.RouteEnforcement;
            AnalyticsCycleStatus = routing.AnalyticsCycleStatus;
            RoutingCycleStatus = routing.RoutingCycleStatus;
        }

        /// <summary>
        /// Kept to identify the cycle, but hidden from grids that honour Browsable.
        /// </summary>
        [Browsable(false)]
        public int? CycleId { get; set; }

        [Display(Name = "Operation")]
        public string OperationDesc { get; set; }

        [Display(Name = "Area")]
        public string AreaDesc { get; set; }

        [Display(Name = "Serial Number")]
        public string SerialNumber { get; set; }

        [Display(Name = "Enforcement")]
        public RoutingEnforcement RouteEnforcement { get; set; }

        /// <summary>
        /// Current Status shows RoutingCycleStatus, while the New Status label below is bound to
        /// AnalyticsCycleStatus. Both may be null.
        /// </summary>
        [Display(Name = "Current Status")]
        public RoutingCycleStatus? RoutingCycleStatus { get; set; }

        [Display(Name = "New Status")]
        public RoutingCycleStatus? AnalyticsCycleStatus { get; set; }
    }
}
