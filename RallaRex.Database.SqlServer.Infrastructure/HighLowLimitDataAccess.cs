/*
 * Reads and writes high/low limit rows keyed by area, part type, numeric standard characteristic
 * and route. Map supplies the parameter object for the inherited stored procedure writes. Get and
 * GetAsync replace the base read with a six-way multi-mapped query over Process.vwHighLowLimit.
 * Each HighLowLimitMinimal comes back with its Area, PartType, PartTypeFamily, StdChar and Route
 * objects set. The sync and async versions repeat identical SQL, split list and mapping, and must
 * be kept in step.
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
	public class HighLowLimitDataAccess
		: SimpleDataAccess<HighLowLimitMinimal>
	{
		#region Public Constructor(s)

		/// <summary>C'tor</summary>
		public HighLowLimitDataAccess(IDbConnectionService connection) 
			: base(connection)
		{
		}

		#endregion

		#region Protected Attribute(s)

		/// <inheritdoc/>
		protected override string GetSql => string.Empty;

		/// <inheritdoc/>
		protected override string DeleteStoredProcedure => "Process.DeleteHighLowLimit";

		/// <inheritdoc/>
		protected override string InsertStoredProcedure => "Process.InsertHighLowLimit";

		/// <inheritdoc/>
		protected override string UpsertStoredProcedure => "Process.UpsertHighLowLimit";

		#endregion

		#region Protected Method(s)

		/// <inheritdoc/>
		protected override object Map(HighLowLimitMinimal obj)
		{
			// Holds the four keys (AreaId, PartTypeId, StdCharId, RouteId) plus MaxCycles and the
			// two limits. None of the navigation objects attached by Get are included.
			return new
			{
				obj.AreaId,
				obj.PartTypeId,
				obj.StdCharId,
				obj.RouteId,
				obj.MaxCycles,
				obj.HighLimit,
				obj.LowLimit
			};
		}

		#endregion

		#region Public Method(s)

		/// <inheritdoc/>
		public override IEnumerable<HighLowLimitMinimal> Get()
		{
			// Query buffers by default, so every row is materialised before the using block
			// disposes the connection.
			using (IDbConnection connection = Connection.Connect())
			{
				// A row survives only if all five inner joins match; a missing area, part type,
				// family, characteristic or route drops it from the result. The five splitOn names
				// pair, in order, with the tables after hll and with the map parameters after
				// limit. Adding a join means adding its type argument, its SELECT alias, its split
				// name and a map parameter, all in the same position.
				return connection.Query<
					HighLowLimitMinimal,
					RallaRex.Database.Interfaces.Model.Core.Area,
					RallaRex.Database.Interfaces.Model.Core.PartType,
					RallaRex.Database.Interfaces.Model.Core.PartTypeFamily,
					RallaRex.Database.Interfaces.Model.Core.NumericStdChar,
					RallaRex.Database.Interfaces.Model.Route,
					HighLowLimitMinimal>(
						sql: @"SELECT
                                      hll.*,
                                      a.*,
                                      p.*,
                                      f.*,
                                      sc.*,
                                      r.*
                                    FROM Process.vwHighLowLimit AS hll 
                                    JOIN Core.Area AS a ON hll.AreaId = a.AreaId
                                    JOIN Core.PartType AS p ON hll.PartTypeId = p.PartTypeId
                                    JOIN Core.PartTypeFamily As f ON p.PartTypeFamilyId = f.PartTypeFamilyId
                                    JOIN Core.NumericStdChar AS sc ON hll.StdCharId = sc.StdCharId
                                    JOIN Process.[Route] AS r ON hll.RouteId = r.RouteId",
						map: (limit, area, part, family, stdChar, route) =>
						{
							// Called once per joined row, which yields a separate
							// HighLowLimitMinimal and separate related objects for each row.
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
		public override async Task<IEnumerable<HighLowLimitMinimal>> GetAsync()
		{
			// The await is inside the using block, so the connection is not disposed until
			// QueryAsync has finished reading.
			using (IDbConnection connection = Connection.Connect())
			{
				// Same six-way query as Get; the inner-join and split-order rules there apply here
				// too.
				return await connection.QueryAsync<
					HighLowLimitMinimal,
					RallaRex.Database.Interfaces.Model.Core.Area,
					RallaRex.Database.Interfaces.Model.Core.PartType,
					RallaRex.Database.Interfaces.Model.Core.PartTypeFamily,
					RallaRex.Database.Interfaces.Model.Core.NumericStdChar,
					RallaRex.Database.Interfaces.Model.Route,
					HighLowLimitMinimal>(
						sql: @"SELECT
                                      hll.*,
                                      a.*,
                                      p.*,
                                      f.*,
                                      sc.*,
                                      r.*
                                    FROM Process.vwHighLowLimit AS hll 
                                    JOIN Core.Area AS a ON hll.AreaId = a.AreaId
                                    JOIN Core.PartType AS p ON hll.PartTypeId = p.PartTypeId
                                    JOIN Core.PartTypeFamily As f ON p.PartTypeFamilyId = f.PartTypeFamilyId
                                    JOIN Core.NumericStdChar AS sc ON hll.StdCharId = sc.StdCharId
                                    JOIN Process.[Route] AS r ON hll.RouteId = r.RouteId",
						map: (limit, area, part, family, stdChar, route) =>
						{
							// One limit object per row, with its five related objects attached
							// before it is returned.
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
