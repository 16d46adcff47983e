/*
 * Calls the Lot.GetBuildData stored procedure for an area and a part number. It turns the
 * part-type rows and the output parameters into a GetLot, and returns that alongside a
 * StoredProcedureResult. Execute opens a child timing transaction from the caller's
 * InnerTransaction, builds the parameters through ConfigureStoredProcedureParameters, and records
 * them on that child before and after the query. Any exception marks the child as a SQL exception
 * and is rethrown. The child is stopped on every exit path.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.Interfaces.Model.GetBuild;
using RallaRex.Interfaces.Enums;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.SqlServer.Infrastructure
{
	public class GetLotService : IGetLotService
	{
		private readonly IDbConnectionService _connectionService;
		private readonly DatabaseSettings _settings;

		public GetLotService(IDbConnectionService connectionService, DatabaseSettings settings)
		{
			_connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
			_settings = settings ?? throw new ArgumentNullException(nameof(settings));
		}

		public async Task<Tuple<StoredProcedureResult, GetLot>> Execute(string areaName, string partNumber, InnerTransaction transaction)
		{
			var procedureName = "Lot.GetBuildData";
			var innerTransaction = transaction.CreateTransaction(procedureName, TransactionType.StoredProcedure);
			innerTransaction.StartTransaction();
			try
			{
				using (var connection = _connectionService.Connect())
				{
					var parameters = ConfigureStoredProcedureParameters(areaName, partNumber);
					innerTransaction.AddParameters(TransactionType.BeforeParameters, parameters);
					var results = await connection.QueryAsync<PartType>(procedureName, parameters, null, null, CommandType.StoredProcedure);
					// Output values are read only after QueryAsync has finished. Dapper buffers
					// rows by default, so the reader is already closed and SQL Server has
					// delivered the outputs by this point. The ?. keeps a null output null instead
					// of throwing on Trim.
					var resolvedPartNumber = parameters.Get<string>("@PartNumber")?.Trim();
					var partDescription = parameters.Get<string>("@PartDescription")?.Trim();
					var okToBuild = parameters.Get<bool>("@OkToBuild");
					var nokToBuild = parameters.Get<bool>("@NokToBuild");
					// The returned part type rows are combined with the output fields into a
					// single GetLot, separate from the success or failure status.
					var getLot = new GetLot(resolvedPartNumber, partDescription, okToBuild, nokToBuild, results);
					var resultCode = parameters.Get<int>("@Result");
					var resultMessage = parameters.Get<string>("@ResultMessage");
					var resultModel = new StoredProcedureResult(resultCode, resultMessage);
					// Logged after the query so that the recorded set includes the output values
					// the procedure filled in.
					innerTransaction.AddParameters(TransactionType.AfterParameters, parameters);
					return Tuple.Create(resultModel, getLot);
				}
			}
			catch 
			{
				innerTransaction.Type = TransactionType.SqlException;
				throw;
			}
			finally
			{
				// Runs on success, on failure, and after the return tuple is built, so the child
				// transaction's timing always ends.
				innerTransaction.StopTransaction();
			}
		}

		private DynamicParameters ConfigureStoredProcedureParameters(string areaName, string partNumber)
		{
			var result = new DynamicParameters();
			// The inputs are the area name and part number as non-Unicode strings of up to 255
			// characters, the local clock at call time, and the verbose-logging flag from
			// settings.
			result.Add("@AreaName", areaName, DbType.AnsiString, null, 255);
			result.Add("@IdentifierPartNumber", partNumber, DbType.AnsiString, null, 255);
			result.Add("@Timestamp", DateTime.Now, DbType.DateTime2, null, 3);
			result.Add("@VerboseLogging", _settings.VerboseLogging, DbType.Boolean);
			// The output slots must be declared here so Dapper can read them back afterwards. The
			// string slots are 255 characters for the part number, 1024 for the description and
			// 4000 for the message.
			result.Add("@PartNumber", dbType: DbType.AnsiString, direction: ParameterDirection.Output, size: 255);
			result.Add("@PartDescription", dbType: DbType.String, direction: ParameterDirection.Output, size: 1024);
			result.Add("@OkToBuild", dbType: DbType.Boolean, direction: ParameterDirection.Output);
			result.Add("@NokToBuild", dbType: DbType.Boolean, direction: ParameterDirection.Output);
			result.Add("@Result", dbType: DbType.Int32, direction: ParameterDirection.Output);
			result.Add("@ResultMessage", dbType: DbType.String, direction: ParameterDirection.Output, size: 4000);
			return result;
		}
	}
}
