/*
 * Sends a batch of numeric data records to the Quality.InsertNumericDataValues stored procedure as
 * one JSON string and returns the procedure's result code and message. Execute opens a child
 * InnerTransaction under the caller's transaction and records the parameter set on it twice: as
 * Input before the call and as Output after it, once the output values are filled. On an exception
 * the child is marked Failure and the exception is rethrown. The finally block stops the child on
 * every path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Enums;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class NumericDataService : INumericDataService
    {
        private readonly IDbConnectionService _connectionService;
        private readonly IJsonSettings _jsonSettings;
        private readonly DatabaseSettings _settings;

        public NumericDataService(IDbConnectionService connectionService, IJsonSettings jsonSettings, DatabaseSettings settings)
        {
            _connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
            _jsonSettings = jsonSettings ?? throw new ArgumentNullException(nameof(jsonSettings));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public async Task<StoredProcedureResult> Execute(short areaId, int cycleId, short partTypeId, IEnumerable<NumericData> data, InnerTransaction transaction)
        {
            string transName = "Quality.InsertNumericDataValues";
            // The stored procedure name is also used as the child transaction's name, so renaming
            // one renames both.
            InnerTransaction trans = transaction.CreateTransaction(transName, TransactionType.Database);
            trans.StartTransaction();

            try
            {
                // The whole batch goes to the procedure as this single string, serialized with the
                // shared default JSON settings.
                var jsonToLog = JsonConvert.SerializeObject(data, _jsonSettings.Default);

                using (IDbConnection conn = _connectionService.Connect())
                {
                    var dynamicParameters = new DynamicParameters();
                    dynamicParameters.Add("@AreaId", areaId, DbType.Int16);
                    dynamicParameters.Add("@CycleId", cycleId, DbType.Int32);
                    dynamicParameters.Add("@PartTypeId", partTypeId, DbType.Int16);
                    // AnsiString sends the JSON as non-Unicode text.
                    dynamicParameters.Add("@JsonMapping", jsonToLog, DbType.AnsiString);
                    // DateTime.Now is local server time, not UTC.
                    dynamicParameters.Add("@Timestamp", DateTime.Now, DbType.DateTime2, precision: 3); //we want 3 decimal places
                    dynamicParameters.Add("@VerboseLogging", _settings.VerboseLogging, DbType.Boolean);
                    // Output parameters are read back after the call. @ResultMessage holds at most
                    // 4000 characters.
                    dynamicParameters.Add("@Result", dbType: DbType.Int32, direction: ParameterDirection.Output);
                    dynamicParameters.Add("@ResultMessage", dbType: DbType.String, direction: ParameterDirection.Output, size: 4000);

                    trans.AddParameters(TransactionType.Input, dynamicParameters);

                    // Any rows returned are discarded. The output parameters hold values only
                    // after this await completes, so the Get calls must follow it.
                    await conn.QueryAsync(transName, dynamicParameters, commandType: CommandType.StoredProcedure);

                    int result = dynamicParameters.Get<int>("@Result");
                    string resultMessage = dynamicParameters.Get<string>("@ResultMessage");

                    trans.AddParameters(TransactionType.Output, dynamicParameters);

                    return new StoredProcedureResult(result, resultMessage);
                }
            }
            catch
            {
                // The type is set before finally calls StopTransaction, so the stopped transaction
                // carries Failure.
                trans.Type = TransactionType.Failure;
                throw;
            }
            finally
            {
                trans.StopTransaction();
            }
        }
    }
}
