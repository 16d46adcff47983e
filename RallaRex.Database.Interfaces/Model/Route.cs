/*
 * Route record with id, name, description and default and active flags.
 */
using Unity;

namespace RallaRex.Database.Interfaces.Model
{
    public class Route
    {
        /// <summary>
        /// Returns a new instance on each call, active and marked default, with RouteId
        /// short.MinValue (-32768) and fixed test text.
        /// </summary>
        public static Route TestingDefault()
        {
            // Complete Testing Values
            var route = new Route
            {
                RouteId = short.MinValue,
                RouteName = "TestingRoute",
                RouteDesc = "TestingRouteDesc",
                IsDefaultRoute = true,
                IsActive = true
            };

            return route;
        }

        public short RouteId { get; set; }
        public string RouteName { get; set; }
        public string RouteDesc { get; set; }
        public bool IsDefaultRoute { get; set; }
        public bool IsActive { get; set; }
    }
}
