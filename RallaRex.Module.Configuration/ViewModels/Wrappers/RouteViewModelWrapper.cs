/*
 * Wraps a Route record for editing with change notifications and maps it back to a new Route in
 * GetModel. The record's RouteDesc field is exposed as RouteDescription, so the copy in each
 * direction must keep that pairing. The parameterless constructor starts an empty route: RouteId
 * 0, a null name and description, and both flags false.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ReactiveUI;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;

namespace RallaRex.Module.Configuration.ViewModels.Wrappers
{
    public class RouteViewModelWrapper : ValidatingReactiveObject, IModelWrapper<Database.Interfaces.Model.Route>
    {
        public RouteViewModelWrapper()
        {
        }

        public RouteViewModelWrapper(Database.Interfaces.Model.Route route)
        {
            if (null == route)
            {
                throw new ArgumentNullException(nameof(route));
            }

            // Suppressing notifications during the copy keeps the load from appearing as edits to
            // anything already observing the wrapper.
            using (SuppressChangeNotifications())
            {
                RouteId = route.RouteId;
                RouteName = route.RouteName;
                RouteDescription = route.RouteDesc;
                IsDefaultRoute = route.IsDefaultRoute;
                IsActive = route.IsActive;
            }
        }

        private short _routeId;
        [Display (Name = "Route Identifier")]
        [Browsable(false)]
        [ReadOnly (true)]
        public short RouteId
        {
            get { return _routeId; }
            set { this.RaiseAndSetIfChanged(ref _routeId, value); }
        }

        private string _routeName;
        /// <summary>
        /// Required with AllowEmptyStrings false treats a null, empty or whitespace-only name as
        /// invalid.
        /// </summary>
        [Display (Name = "Route Name")]
        [Required (AllowEmptyStrings = false)]
        public string RouteName
        {
            get { return _routeName; }
            set { this.RaiseAndSetIfChanged(ref _routeName, value); }
        }

        private string _routeDescription;
        [Display (Name = "Route Description")]
        [Required (AllowEmptyStrings = false)]
        public string RouteDescription
        {
            get { return _routeDescription; }
            set { this.RaiseAndSetIfChanged(ref _routeDescription, value); }
        }

        private bool _isDefaultRoute;
        [Display (Name = "Is Default")]
        public bool IsDefaultRoute
        {
            get { return _isDefaultRoute; }
            set { this.RaiseAndSetIfChanged(ref _isDefaultRoute, value); }
        }

        private bool _isActive;
        [Display (Name = "Is Active")]
        public bool IsActive
        {
            get { return _isActive; }
            set { this.RaiseAndSetIfChanged(ref _isActive, value); }
        }
        
        /// <summary>
        /// Copies the five wrapped values into a new Route on each call, mapping RouteDescription
        /// back to RouteDesc.
        /// </summary>
        public Database.Interfaces.Model.Route GetModel()
        {
            return new Database.Interfaces.Model.Route
            {
                RouteId = this.RouteId,
                RouteName = this.RouteName,
                RouteDesc = this.RouteDescription,
                IsDefaultRoute = this.IsDefaultRoute,
                IsActive = this.IsActive
            };
        }
    }
}
