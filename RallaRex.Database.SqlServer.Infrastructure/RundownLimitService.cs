/*
 * Fetches rundown limit rows for an area, a part type and an optional route from
 * Process.GetRundownLimitValues, together with the procedure's result code and message. The
 * calling InnerTransaction spawns a child transaction that is timed around the query. Parameters
 * built by ConfigureStoredProcedureParameters are recorded on that child before and after
 * execution. A failure tags the child as SqlException and propagates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Dapper;
using RundownLimit = RallaRex.Database.Interfaces.Model.GetBuild.RundownLimit;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Enums;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.SqlServer.Infrastructure
{

	public class RundownLimitService : IRundownLimitService
	{
		private readonly IDbConnectionService _connectionService	;
		private readonly DatabaseSettings _settings;

		public RundownLimitService(IDbConnectionService connectionService, DatabaseSettings settings)
		{
			_connectionService = connectionService?? throw new ArgumentNullException(nameof(connectionService));
			_settings = settings ?? throw new ArgumentNullException(nameof(settings));
		}

		public async Task<Tuple<StoredProcedureResult, IEnumerable<RundownLimit>>> Execute(short areaId, short partTypeId, short? routeId,
			InnerTransaction transaction)
		{
			var procedureName = "Process.GetRundownLimitValues";
			var innerTransaction = transaction.CreateTransaction(procedureName, TransactionType.StoredProcedure);
			innerTransaction.StartTransaction();
			try
			{
				using (var connection = _connectionService.Connect())
				{
					var parameters = ConfigureStoredProcedureParameters(areaId, partTypeId, routeId);
					innerTransaction.AddParameters(TransactionType.BeforeParameters, parameters);
					var results = await connection.QueryAsync<RundownLimit>(procedureName, parameters, null, null, CommandType.StoredProcedure);
					// @Result and @ResultMessage are available only once the buffered QueryAsync
					// has consumed every row and closed the reader.
					var resultCode = parameters.Get<int>("@Result");
					var resultMessage = parameters.Get<string>("@ResultMessage");
					var resultModel = new StoredProcedureResult(resultCode, resultMessage);
					innerTransaction.AddParameters(TransactionType.AfterParameters, parameters);
					// With Dapper's default buffering the rows are already materialised. The
					// sequence therefore stays readable after the using block disposes the
					// connection.
					return Tuple.Create(resultModel, results);
				}
			}
			catch 
			{
				// Every exception type gets this tag before being rethrown unchanged.
				innerTransaction.Type = TransactionType.SqlException;
				throw;
			}
			finally
			{
				// Stops the child transaction whether the call returned or threw.
				innerTransaction.StopTransaction();
			}
		}

		private DynamicParameters ConfigureStoredProcedureParameters(short areaId, short partTypeId, short? routeId)
		{
			var result = new DynamicParameters();
			result.Add("@AreaId", areaId, DbType.Int16);
			result.Add("@PartTypeId", partTypeId, DbType.Int16);
			// Dapper sends a null routeId as SQL NULL, so callers can omit the route.
			result.Add("@RouteId", routeId, DbType.Int16);
			result.Add("@Timestamp", DateTime.Now, DbType.DateTime2, null, 3);
			result.Add("@VerboseLogging", _settings.VerboseLogging, DbType.Boolean);
			// Only the status code and message come back as outputs; the limit values arrive as
			// the row set.
			result.Add("@Result", dbType: DbType.Int32, direction: ParameterDirection.Output);
			result.Add("@ResultMessage", dbType: DbType.String, direction: ParameterDirection.Output, size: 4000);
			return result;
		}
	}
}
