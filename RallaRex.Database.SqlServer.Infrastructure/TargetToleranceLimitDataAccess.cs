/*
 * Provides data access for target and tolerance limits. Writes go through the Process Insert,
 * Upsert and Delete target tolerance stored procedures. Reads join the
 * Process.vwTargetToleranceLimit view with its area, part type, part type family, numeric
 * characteristic and route. Map passes only the key and limit values to the procedures, and Get
 * and GetAsync return each limit with those five related objects attached.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.Interfaces.Model.Process;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class TargetToleranceLimitDataAccess : SimpleDataAccess<TargetToleranceLimitMinimal>
    {
        public TargetToleranceLimitDataAccess(IDbConnectionService connection) : base(connection)
        {
        }

        /// <summary>
        /// Left empty because Get and GetAsync below carry their own query.
        /// </summary>
        protected override string GetSql { get => string.Empty; }

        protected override string DeleteStoredProcedure { get => "Process.DeleteTargetToleranceLimit"; }

        protected override string InsertStoredProcedure { get => "Process.InsertTargetToleranceLimit"; }

        protected override string UpsertStoredProcedure { get => "Process.UpsertTargetToleranceLimit"; }

        /// <summary>
        /// Seven values go to the procedures as same-named parameters: the four ids plus MaxCycles,
        /// TargetLimit and ToleranceLimit. Related objects filled in by the read methods are not
        /// sent.
        /// </summary>
        protected override object Map(TargetToleranceLimitMinimal obj)
        {
            return new
            {
                obj.AreaId,
                obj.PartTypeId,
                obj.StdCharId,
                obj.RouteId,
                obj.MaxCycles,
                obj.TargetLimit,
                obj.ToleranceLimit
            };
        }

        public override IEnumerable<TargetToleranceLimitMinimal> Get()
        {
            using (var connection = Connection.Connect())
            {
                // Columns come in the order view, area, part type, family, characteristic, route
                // to line up with the type arguments and splitOn. The family is reached through
                // the part type, and the inner joins leave out any limit lacking a related row.
                string sql =
                    @"SELECT
                                tll.*,
                                a.*,
                                p.*,
                                f.*,
                                sc.*,
                                r.*
                            FROM Process.vwTargetToleranceLimit AS tll 
                            JOIN Core.Area AS a ON tll.AreaId = a.AreaId
                            JOIN Core.PartType AS p ON tll.PartTypeId = p.PartTypeId
                            JOIN Core.PartTypeFamily AS f ON p.PartTypeFamilyId = f.PartTypeFamilyId
                            JOIN Core.NumericStdChar AS sc ON tll.StdCharId = sc.StdCharId
                            JOIN Process.[Route] AS r ON tll.RouteId = r.RouteId";

                // splitOn gives the column where each following object starts, from AreaId for
                // Area through RouteId for Route. Adding a joined table means editing the select
                // list, the type arguments and this list together.
                return connection.Query<TargetToleranceLimitMinimal, Area, PartType, PartTypeFamily, NumericStdChar, Route, TargetToleranceLimitMinimal>(
                    sql,
                    (limit, area, part, family, stdChar, route) =>
                    {
                        // Attaches the five related objects to the limit and returns it, giving
                        // one result per row with no grouping of shared related rows.
                        limit.Area = area;
                        limit.PartType = part;
                        limit.PartTypeFamily = family;
                        limit.StdChar = stdChar;
                        limit.Route = route;
                        return limit;
                    },
                    splitOn: "AreaId, PartTypeId, PartTypeFamilyId, StdCharId, RouteId");
            }
        }

        /// <summary>
        /// Asynchronous twin of Get with the identical query and mapping. Awaiting inside the using
        /// block keeps the connection open until reading finishes.
        /// </summary>
        public override async Task<IEnumerable<TargetToleranceLimitMinimal>> GetAsync()
        {
            using (var connection = Connection.Connect())
            {
                string sql =
                    @"SELECT
                                tll.*,
                                a.*,
                                p.*,
                                f.*,
                                sc.*,
                                r.*
                            FROM Process.vwTargetToleranceLimit AS tll 
                            JOIN Core.Area AS a ON tll.AreaId = a.AreaId
                            JOIN Core.PartType AS p ON tll.PartTypeId = p.PartTypeId
                            JOIN Core.PartTypeFamily AS f ON p.PartTypeFamilyId = f.PartTypeFamilyId
                            JOIN Core.NumericStdChar AS sc ON tll.StdCharId = sc.StdCharId
                            JOIN Process.[Route] AS r ON tll.RouteId = r.RouteId";

                return await connection.QueryAsync<TargetToleranceLimitMinimal, Area, PartType, PartTypeFamily, NumericStdChar, Route, TargetToleranceLimitMinimal>(
                    sql,
                    (limit, area, part, family, stdChar, route) =>
                    {
                        limit.Area = area;
                        limit.PartType = part;
                        limit.PartTypeFamily = family;
                        limit.StdChar = stdChar;
                        limit.Route = route;
                        return limit;
                    },
                    splitOn: "AreaId, PartTypeId, PartTypeFamilyId, StdCharId, RouteId");
            }
        }
    }
}
