/*
 * Reads and writes production-count rows per area and part type, flagged as reject paypoint, good
 * paypoint or bottleneck. Map gives the parameter object for the inherited stored procedure
 * writes. Get and GetAsync override the base read with a joined query over
 * Process.vwProductionCount. Dapper multi-mapping splits each row into the count plus its Area,
 * PartType and PartTypeFamily. The two read methods duplicate their SQL and must be kept
 * identical.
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
	public class ProductionCountDataAccess
		: SimpleDataAccess<ProductionCount>
	{
		#region Public Constructor(s)

		/// <summary>C'tor</summary>
		public ProductionCountDataAccess(IDbConnectionService connection)
			: base(connection)
		{
		}

		#endregion

		#region Protected Attribute(s)

		/// <inheritdoc/>
		protected override string GetSql => string.Empty;

		/// <inheritdoc/>
		protected override string DeleteStoredProcedure => "Process.DeleteProductionCount";

		/// <inheritdoc/>
		protected override string InsertStoredProcedure => "Process.InsertProductionCount";

		/// <inheritdoc/>
		protected override string UpsertStoredProcedure => "Process.UpsertProductionCount";

		#endregion

		#region Protected Method(s)

		/// <inheritdoc/>
		protected override object Map(ProductionCount obj)
		{
			// Holds the AreaId and PartTypeId keys and the three flags. The Area, PartType and
			// PartTypeFamily set during reads are not included.
			return new
			{
				obj.AreaId,
				obj.PartTypeId,
				obj.IsRejectPaypoint,
				obj.IsGoodPaypoint,
				obj.IsBottleneck
			};
		}

		#endregion

		#region Public Method(s)

		/// <inheritdoc/>
		public override IEnumerable<ProductionCount> Get()
		{
			// Query buffers rows by default, so the list is complete before the connection is
			// disposed here.
			using (IDbConnection connection = Connection.Connect())
			{
				// The inner joins drop any view row whose area, part type or family has no match.
				// splitOn names mark where the columns of a, p and f begin, so they must stay in
				// the SELECT order and in the order of the map parameters.
				return connection.Query<
					ProductionCount,
					RallaRex.Database.Interfaces.Model.Core.Area,
					RallaRex.Database.Interfaces.Model.Core.PartType,
					RallaRex.Database.Interfaces.Model.Core.PartTypeFamily,
					ProductionCount>(
						sql: @"SELECT
                                        pc.*,
                                        a.*,
                                        p.*,
                                        f.*
                                    FROM Process.vwProductionCount AS pc
                                    JOIN Core.Area AS a ON pc.AreaId = a.AreaId
                                    JOIN Core.PartType AS p ON pc.PartTypeId = p.PartTypeId
                                    JOIN Core.PartTypeFamily As f ON p.PartTypeFamilyId = f.PartTypeFamilyId",
						map: (productionCount, area, part, family) =>
						{
							// Invoked once per joined row, giving each row its own ProductionCount
							// and related objects.
							productionCount.Area = area;
							productionCount.PartType = part;
							productionCount.PartTypeFamily = family;
							return productionCount;
						},
						splitOn: "AreaId, PartTypeId, PartTypeFamilyId");
			}
		}
		/// <inheritdoc/>
		public override async Task<IEnumerable<ProductionCount>> GetAsync()
		{
			// The connection stays open across the await because the await is inside the using
			// block.
			using (IDbConnection connection = Connection.Connect())
			{
				// Same query, split list and mapping as Get.
				return await connection.QueryAsync<
					ProductionCount,
					RallaRex.Database.Interfaces.Model.Core.Area,
					RallaRex.Database.Interfaces.Model.Core.PartType,
					RallaRex.Database.Interfaces.Model.Core.PartTypeFamily,
					ProductionCount>(
						sql: @"SELECT
                                        pc.*,
                                        a.*,
                                        p.*,
                                        f.*
                                    FROM Process.vwProductionCount AS pc
                                    JOIN Core.Area AS a ON pc.AreaId = a.AreaId
                                    JOIN Core.PartType AS p ON pc.PartTypeId = p.PartTypeId
                                    JOIN Core.PartTypeFamily As f ON p.PartTypeFamilyId = f.PartTypeFamilyId",
						map: (productionCount, area, part, family) =>
						{
							// Attaches area, part type and family to this row's count before
							// returning it.
							productionCount.Area = area;
							productionCount.PartType = part;
							productionCount.PartTypeFamily = family;
							return productionCount;
						},
						splitOn: "AreaId, PartTypeId, PartTypeFamilyId");
			}
		}

		#endregion
	}
}
