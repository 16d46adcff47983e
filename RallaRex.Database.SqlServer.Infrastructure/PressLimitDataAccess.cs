/*
 * Reads and writes press limit rows keyed by area, part type, numeric standard characteristic and
 * route. The rows carry a program number and separate force and distance ranges. Map feeds the
 * inherited stored procedure writes. Get and GetAsync override the base read with a multi-mapped
 * query over Process.vwPressLimit that attaches Area, PartType, PartTypeFamily, StdChar and Route
 * to each row. Both read paths hold a duplicated query and mapping that must change together.
 */
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Process;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace RallaRex.Database.SqlServer.Infrastructure
{
	/// <summary>Defines required attributes for any <inheritdoc cref="IDataAccess{TObj}"/> object.</summary>
	public class PressLimitDataAccess
		: SimpleDataAccess<PressLimitMinimal>
	{
		#region Public Constructor(s)

		/// <summary>C'tor</summary>
		public PressLimitDataAccess(IDbConnectionService connection) 
			: base(connection)
		{
		}

		#endregion

		#region Protected Attribute(s)

		/// <inheritdoc/>
		protected override string GetSql => string.Empty;

		/// <inheritdoc/>
		protected override string DeleteStoredProcedure => "Process.DeletePressLimit";

		/// <inheritdoc/>
		protected override string InsertStoredProcedure => "Process.InsertPressLimit";

		/// <inheritdoc/>
		protected override string UpsertStoredProcedure => "Process.UpsertPressLimit";

		#endregion

		#region Protected Method(s)

		/// <inheritdoc/>
		protected override object Map(PressLimitMinimal obj)
		{
			// Carries the four keys, ProgramNumber, MaxCycles, and low and high bounds for both
			// force and distance. The related objects set by Get are not sent.
			return new
			{
				obj.AreaId,
				obj.PartTypeId,
				obj.StdCharId,
				obj.RouteId,
				obj.ProgramNumber,
				obj.MaxCycles,
				obj.ForceLowLimit,
				obj.ForceHighLimit,
				obj.DistLowLimit,
				obj.DistHighLimit
			};
		}

		#endregion

		#region Public Method(s)

		/// <inheritdoc/>
		public override IEnumerable<PressLimitMinimal> Get()
		{
			// Dapper's default buffered Query reads all rows before the connection is disposed at
			// the end of this block.
			using (IDbConnection connection = Connection.Connect())
			{
				// Only view rows with a match in all five joined tables are returned. The family
				// comes through the part type's PartTypeFamilyId, not from the view. splitOn must
				// list AreaId, PartTypeId, PartTypeFamilyId, StdCharId and RouteId in the same
				// order as a, p, f, sc and r in the SELECT. Each name is where Dapper starts the
				// next type's columns, so a mismatch puts columns into the wrong object.
				return connection.Query<
					PressLimitMinimal,
					RallaRex.Database.Interfaces.Model.Core.Area,
					RallaRex.Database.Interfaces.Model.Core.PartType,
					RallaRex.Database.Interfaces.Model.Core.PartTypeFamily,
					RallaRex.Database.Interfaces.Model.Core.NumericStdChar,
					RallaRex.Database.Interfaces.Model.Route,
					PressLimitMinimal>(
						sql: @"SELECT
                                        pl.*,
                                        a.*,
                                        p.*,
                                        f.*,
                                        sc.*,
                                        r.*
                                    FROM Process.vwPressLimit AS pl 
                                    JOIN Core.Area AS a ON pl.AreaId = a.AreaId
                                    JOIN Core.PartType AS p ON pl.PartTypeId = p.PartTypeId
                                    JOIN Core.PartTypeFamily As f ON p.PartTypeFamilyId = f.PartTypeFamilyId
                                    JOIN Core.NumericStdChar AS sc ON pl.StdCharId = sc.StdCharId
                                    JOIN Process.[Route] AS r ON pl.RouteId = r.RouteId",
						map: (limit, area, part, family, stdChar, route) =>
						{
							// Runs per row and returns the same limit instance with its five
							// related objects attached. No objects are shared between rows.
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
		/// <inheritdoc/>
		public override async Task<IEnumerable<PressLimitMinimal>> GetAsync()
		{
			// Awaiting inside the using block keeps the connection open until the query completes.
			using (IDbConnection connection = Connection.Connect())
			{
				// Mirrors Get exactly; any change to its SQL, type list or splitOn must be made in
				// both places.
				return await connection.QueryAsync<
					PressLimitMinimal,
					RallaRex.Database.Interfaces.Model.Core.Area,
					RallaRex.Database.Interfaces.Model.Core.PartType,
					RallaRex.Database.Interfaces.Model.Core.PartTypeFamily,
					RallaRex.Database.Interfaces.Model.Core.NumericStdChar,
					RallaRex.Database.Interfaces.Model.Route,
					PressLimitMinimal>(
						sql: @"SELECT
                                        pl.*,
                                        a.*,
                                        p.*,
                                        f.*,
                                        sc.*,
                                        r.*
                                    FROM Process.vwPressLimit AS pl 
                                    JOIN Core.Area AS a ON pl.AreaId = a.AreaId
                                    JOIN Core.PartType AS p ON pl.PartTypeId = p.PartTypeId
                                    JOIN Core.PartTypeFamily As f ON p.PartTypeFamilyId = f.PartTypeFamilyId
                                    JOIN Core.NumericStdChar AS sc ON pl.StdCharId = sc.StdCharId
                                    JOIN Process.[Route] AS r ON pl.RouteId = r.RouteId",
						map: (limit, area, part, family, stdChar, route) =>
						{
							// Attaches the five related objects to this row's limit before
							// returning it.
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

		#endregion
	}
}
