/*
 * Reads routing rules together with the area, part type, part type family and route each one
 * refers to. It also names the Process stored procedures and the parameter shape used to change
 * them. Get and GetAsync both run the same five-way join and attach each joined object to its
 * Routing, so neither consults GetSql. The base Get overloads that take SQL and parameters still
 * work, because they use the SQL passed to them.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Database.Interfaces.Model.Core;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class RoutingDataAccess : SimpleDataAccess<Routing>
    {
        public RoutingDataAccess(IDbConnectionService connection)
            : base(connection)
        {
        }

        /// <summary>
        /// The base Get and GetAsync would throw ArgumentNullException for this empty text. Both
        /// are overridden below, so it is never read.
        /// </summary>
        protected override string GetSql => string.Empty;

        protected override string DeleteStoredProcedure => "Process.DeleteRouting";

        protected override string InsertStoredProcedure => "Process.InsertRouting";

        protected override string UpsertStoredProcedure => "Process.UpsertRouting";

        /// <summary>
        /// Reduces a Routing to its own values: its area, part type and route keys, its limits and
        /// times, and its enforcement flags. The attached Area, PartType, PartTypeFamily and Route
        /// objects are left out.
        /// </summary>
        protected override object Map(Routing obj)
        {
            return new
            {
                obj.AreaId,
                obj.PartTypeId,
                obj.RouteId,
                obj.RouteEnforcement,
                obj.MaxReworkAttempts,
                obj.CycleCooldownTime,
                obj.PrevOperationCureTime,
                obj.EnforceAlreadyCompleted,
                obj.EnforceRejectedByOperation,
                obj.EnforcePreviouslyRejected,
                obj.EnforceMaxReworkAttempts,
                obj.EnforceCycleCooldownTime,
                obj.EnforcePrevOperationCureTime
            };
        }

        public override System.Collections.Generic.IEnumerable<Routing> Get()
        {
            using (var connection = Connection.Connect())
            {
                // The inner joins drop any routing whose area, part type, family or route row is
                // missing. The family is reached through the part type, not through the view.
                const string sql = @"SELECT
                                        r.*,
                                        a.*,
                                        p.*,
                                        f.*,
                                        rte.*
                                    FROM Process.vwRouting AS r
                                    JOIN Core.Area AS a ON r.AreaId = a.AreaId
                                    JOIN Core.PartType AS p ON r.PartTypeId = p.PartTypeId
                                    JOIN Core.PartTypeFamily As f ON p.PartTypeFamilyId = f.PartTypeFamilyId
                                    JOIN Process.[Route] AS rte ON r.RouteId = rte.RouteId";

                // Dapper buffers the rows by default before the connection is disposed, so the
                // returned sequence stays usable after this method returns.
                return Dapper.SqlMapper.Query<Routing, Area, PartType, PartTypeFamily, Route, Routing>(connection, sql, (routing, area, part, family, route) =>
                {
                    routing.Area = area;
                    routing.PartType = part;
                    routing.PartTypeFamily = family;
                    routing.Route = route;

                    return routing;
                },
                splitOn: "AreaId, PartTypeId, PartTypeFamilyId, RouteId");
            }
        }

        public override async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<Routing>> GetAsync()
        {
            using (var connection = Connection.Connect())
            {
                const string sql = @"SELECT
                                        r.*,
                                        a.*,
                                        p.*,
                                        f.*,
                                        rte.*
                                    FROM Process.vwRouting AS r
                                    JOIN Core.Area AS a ON r.AreaId = a.AreaId
                                    JOIN Core.PartType AS p ON r.PartTypeId = p.PartTypeId
                                    JOIN Core.PartTypeFamily As f ON p.PartTypeFamilyId = f.PartTypeFamilyId
                                    JOIN Process.[Route] AS rte ON r.RouteId = rte.RouteId";

                // Runs the same query and mapping as Get, but awaited, so the caller's thread is
                // not held while the join runs.
                return await Dapper.SqlMapper.QueryAsync<Routing, Area, PartType, PartTypeFamily, Route, Routing>(connection, sql, (routing, area, part, family, route) =>
                {
                    routing.Area = area;
                    routing.PartType = part;
                    routing.PartTypeFamily = family;
                    routing.Route = route;

                    return routing;
                },
                splitOn: "AreaId, PartTypeId, PartTypeFamilyId, RouteId");
            }
        }
    }
}
