/*
 * Provides data access for rundown limits. Each limit is written through three Process stored
 * procedures named by the overridden properties. It is read by joining the Process.vwRundownLimit
 * view to its area, part type, part type family, numeric characteristic and route. Map narrows the
 * written object to its key and limit columns, while Get and GetAsync rebuild the full object with
 * its related entities attached. Both read methods run the same query and mapping, one blocking
 * and one awaited.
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
    public class RundownLimitDataAccess : SimpleDataAccess<RundownLimitMinimal>
    {
        public RundownLimitDataAccess(IDbConnectionService connection) : base(connection)
        {
        }

        /// <summary>
        /// Left empty because Get and GetAsync below carry their own query.
        /// </summary>
        protected override string GetSql { get => string.Empty; }

        protected override string DeleteStoredProcedure { get => "Process.DeleteRundownLimit"; }

        protected override string InsertStoredProcedure { get => "Process.InsertRundownLimit"; }

        protected override string UpsertStoredProcedure { get => "Process.UpsertRundownLimit"; }

        /// <summary>
        /// Only these scalar properties become stored procedure parameters, each named after its
        /// property. The Area, PartType, PartTypeFamily, StdChar and Route objects set by the read
        /// methods are not sent.
        /// </summary>
        protected override object Map(RundownLimitMinimal obj)
        {
            return new
            {
                obj.AreaId,
                obj.PartTypeId,
                obj.StdCharId,
                obj.RouteId,
                obj.ProgramNumber,
                obj.MaxCycles,
                obj.NumberOfRundowns,
                obj.AngLowLimit,
                obj.AngHighLimit,
                obj.TrqLowLimit,
                obj.TrqHighLimit
            };
        }

        public override IEnumerable<RundownLimitMinimal> Get()
        {
            using (var connection = Connection.Connect())
            {
                // The select list must keep the order view, area, part type, family,
                // characteristic, route to match the type arguments and splitOn below. Because
                // these are inner joins, any limit whose related row is missing is dropped.
                string sql = 
                    @"SELECT
                                pl.*,
                                a.*,
                                p.*,
                                f.*,
                                sc.*,
                                r.*
                            FROM Process.vwRundownLimit AS pl
                            JOIN Core.Area AS a ON pl.AreaId = a.AreaId
                            JOIN Core.PartType AS p ON pl.PartTypeId = p.PartTypeId
                            JOIN Core.PartTypeFamily AS f on p.PartTypeFamilyId = f.PartTypeFamilyId
                            JOIN Core.NumericStdChar AS sc ON pl.StdCharId = sc.StdCharId
                            JOIN Process.[Route] AS r ON pl.RouteId = r.RouteId";

                // Dapper cuts each row into six objects, starting a new one at each splitOn column
                // in turn. The split list, the select order and the type arguments therefore have
                // to change together.
                return connection.Query<RundownLimitMinimal, Area, PartType, PartTypeFamily, NumericStdChar, Route, RundownLimitMinimal>(
                    sql,
                    (limit, area, part, family, stdChar, route) =>
                    {
                        // Each row yields one limit with its related objects attached. An area or
                        // route that appears in several rows is read as a separate object each
                        // time.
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
        /// Uses the same query and mapping as Get, awaited inside the using block so the connection
        /// is disposed only after the rows are read.
        /// </summary>
        public override async Task<IEnumerable<RundownLimitMinimal>> GetAsync()
        {
            using (var connection = Connection.Connect())
            {
                string sql =
                    @"SELECT
                                pl.*,
                                a.*,
                                p.*,
                                f.*,
                                sc.*,
                                r.*
                            FROM Process.vwRundownLimit AS pl
                            JOIN Core.Area AS a ON pl.AreaId = a.AreaId
                            JOIN Core.PartType AS p ON pl.PartTypeId = p.PartTypeId
                            JOIN Core.PartTypeFamily AS f on p.PartTypeFamilyId = f.PartTypeFamilyId
                            JOIN Core.NumericStdChar AS sc ON pl.StdCharId = sc.StdCharId
                            JOIN Process.[Route] AS r ON pl.RouteId = r.RouteId";

                return await connection.QueryAsync<RundownLimitMinimal, Area, PartType, PartTypeFamily, NumericStdChar, Route, RundownLimitMinimal>(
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
