/*
 * Reads target tolerance limit rows from Process.GetTargetToleranceLimitValues for an area, a part
 * type and an optional route, and pairs them with the procedure's result code and message. Each
 * call runs inside a child of the supplied InnerTransaction that is started before the connection
 * opens and stopped in finally. The parameter set is attached to that child twice: before
 * execution, and after it once outputs are filled. Exceptions relabel the child as SqlException
 * and are rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Enums;
using RallaRex.Interfaces.Models;
using TargetToleranceLimit = RallaRex.Database.Interfaces.Model.GetBuild.TargetToleranceLimit;

namespace RallaRex.Database.SqlServer.Infrastructure
{
	public class TargetToleranceLimitService : ITargetToleranceLimitService
	{
		private readonly IDbConnectionService _connectionService;
		private readonly DatabaseSettings _settings;

		public TargetToleranceLimitService(IDbConnectionService connectionService, DatabaseSettings settings)
		{
			_connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
			_settings = settings ?? throw new ArgumentNullException(nameof(settings));
		}

		public async Task<Tuple<StoredProcedureResult, IEnumerable<TargetToleranceLimit>>> Execute(short areaId, short partTypeId, short? routeId,
			InnerTransaction transaction)
		{
			var procedureName = "Process.GetTargetToleranceLimitValues";
			var innerTransaction = transaction.CreateTransaction(procedureName, TransactionType.StoredProcedure);
			innerTransaction.StartTransaction();
			try
			{
				using (var connection = _connectionService.Connect())
				{
					var parameters = ConfigureStoredProcedureParameters(areaId, partTypeId, routeId);
					innerTransaction.AddParameters(TransactionType.BeforeParameters, parameters);
					var results = await connection.QueryAsync<TargetToleranceLimit>(procedureName, parameters, null, null, CommandType.StoredProcedure);
					// The outputs are read after the awaited query because SQL Server returns
					// output parameters only once the result rows have been fully read, which the
					// default buffered QueryAsync ensures.
					var resultCode = parameters.Get<int>("@Result");
					var resultMessage = parameters.Get<string>("@ResultMessage");
					var resultModel = new StoredProcedureResult(resultCode, resultMessage);
					innerTransaction.AddParameters(TransactionType.AfterParameters, parameters);
					// The buffered rows are returned with the status, so an empty sequence paired
					// with a result code is a possible outcome.
					return Tuple.Create(resultModel, results);
				}
			}
			catch
			{
				// This applies to any thrown exception, including non-database ones, before the
				// rethrow keeps the original stack.
				innerTransaction.Type = TransactionType.SqlException;
				throw;
			}
			finally
			{
				// The finally block closes the child's timing even when the query throws.
				innerTransaction.StopTransaction();
			}
		}

		private DynamicParameters ConfigureStoredProcedureParameters(short areaId, short partTypeId, short? routeId)
		{
			var result = new DynamicParameters();
			result.Add("@AreaId", areaId, DbType.Int16);
			result.Add("@PartTypeId", partTypeId, DbType.Int32);
			// A null route is passed through as SQL NULL.
			result.Add("@RouteId", routeId, DbType.Int16);
			result.Add("@Timestamp", DateTime.Now, DbType.DateTime2, null, 3);
			// Each call stamps the local time and forwards the verbose-logging setting.
			result.Add("@VerboseLogging", _settings.VerboseLogging, DbType.Boolean);
			result.Add("@Result", dbType: DbType.Int32, direction: ParameterDirection.Output);
			result.Add("@ResultMessage", dbType: DbType.String, direction: ParameterDirection.Output, size: 4000);
			return result;
		}
	}
}
