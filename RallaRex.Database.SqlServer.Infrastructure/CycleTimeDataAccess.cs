/*
 * Reads and writes cycle-time rows. The stored procedure names and the Map parameter object feed
 * the inherited write operations. Get and GetAsync replace the base read with a joined query over
 * Process.vwCycleTime and return each CycleTimeEntity with its Area, PartType and PartTypeFamily
 * filled in by Dapper multi-mapping. Both read methods hold the same SQL and split list, so a
 * change to one must be copied to the other.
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
	public class CycleTimeDataAccess
		: SimpleDataAccess<CycleTimeEntity>
	{
		#region Public Constructor(s)

		/// <summary>C'tor</summary>
		public CycleTimeDataAccess(IDbConnectionService connection)
			: base(connection)
		{
		}

		#endregion

		#region Protected Attribute(s)

		/// <inheritdoc/>
		protected override string GetSql => string.Empty;

		/// <inheritdoc/>
		protected override string DeleteStoredProcedure => "Process.DeleteCycleTime";

		/// <inheritdoc/>
		protected override string InsertStoredProcedure => "Process.InsertCycleTime";

		/// <inheritdoc/>
		protected override string UpsertStoredProcedure => "Process.UpsertCycleTime";

		#endregion

		#region Protected Method(s)

		/// <inheritdoc/>
		protected override object Map(CycleTimeEntity obj)
		{
			// Holds only the AreaId and PartTypeId keys and the CycleTime value. The Area,
			// PartType and PartTypeFamily objects that Get attaches are left out.
			return new
			{
				obj.AreaId,
				obj.PartTypeId,
				obj.CycleTime
			};
		}

		#endregion

		#region Public Method(s)

		/// <inheritdoc/>
		public override IEnumerable<CycleTimeEntity> Get()
		{
			// The connection is disposed when this block ends. Dapper's Query buffers rows by
			// default, so the results are already read into a list by then.
			using (IDbConnection connection = Connection.Connect())
			{
				// The inner joins drop any view row whose area, part type or the part type's
				// family has no match. The family is reached through PartType, not through a view
				// column. In splitOn, each name marks where the next type's columns begin, so it
				// must follow the SELECT order ct, a, p, f.
				return connection.Query<
					CycleTimeEntity,
					RallaRex.Database.Interfaces.Model.Core.Area,
					RallaRex.Database.Interfaces.Model.Core.PartType,
					RallaRex.Database.Interfaces.Model.Core.PartTypeFamily,
					CycleTimeEntity>(
						sql: @"SELECT
                                        ct.*,
                                        a.*,
                                        p.*,
                                        f.*
                                    FROM Process.vwCycleTime AS ct 
                                    JOIN Core.Area AS a ON ct.AreaId = a.AreaId
                                    JOIN Core.PartType AS p ON ct.PartTypeId = p.PartTypeId
                                    JOIN Core.PartTypeFamily As f ON p.PartTypeFamilyId = f.PartTypeFamilyId",
						map: (cycleTime, area, part, family) =>
						{
							// Runs once per row, so every row gets its own entity and its own
							// related objects, even when two rows share an area or part type.
							cycleTime.Area = area;
							cycleTime.PartType = part;
							cycleTime.PartTypeFamily = family;
							return cycleTime;
						},
						splitOn: "AreaId, PartTypeId, PartTypeFamilyId");
			}
		}
		/// <inheritdoc/>
		public override async Task<IEnumerable<CycleTimeEntity>> GetAsync()
		{
			// The await sits inside the using block, so the connection stays open until the query
			// has finished.
			using (IDbConnection connection = Connection.Connect())
			{
				return await connection.QueryAsync<
					CycleTimeEntity,
					RallaRex.Database.Interfaces.Model.Core.Area,
					RallaRex.Database.Interfaces.Model.Core.PartType,
					RallaRex.Database.Interfaces.Model.Core.PartTypeFamily,
					CycleTimeEntity>(
						sql: @"SELECT
                                        ct.*,
                                        a.*,
                                        p.*,
                                        f.*
                                    FROM Process.vwCycleTime AS ct 
                                    JOIN Core.Area AS a ON ct.AreaId = a.AreaId
                                    JOIN Core.PartType AS p ON ct.PartTypeId = p.PartTypeId
                                    JOIN Core.PartTypeFamily As f ON p.PartTypeFamilyId = f.PartTypeFamilyId",
						map: (cycleTime, area, part, family) =>
						{
							cycleTime.Area = area;
							cycleTime.PartType = part;
							cycleTime.PartTypeFamily = family;
							return cycleTime;
						},
						splitOn: "AreaId, PartTypeId, PartTypeFamilyId");
			}
		}

		#endregion
	}
}
