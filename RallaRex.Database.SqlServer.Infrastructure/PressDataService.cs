/*
 * Sends a batch of press data to the Quality.InsertNumericPressDataValues stored procedure as one
 * JSON string and returns the procedure's integer result and message. Each call opens its own
 * connection and records its parameters on a child transaction both before and after the procedure
 * runs. Once started, that child transaction is stopped in the finally block, and it is first
 * marked failed if anything throws.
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
    public class PressDataService : IPressDataService
    {
        private readonly IDbConnectionService _connectionService;
        private readonly IJsonSettings _jsonSettings;
        private readonly DatabaseSettings _settings;

        public PressDataService(IDbConnectionService connectionService,
                                IJsonSettings jsonSettings,
                                DatabaseSettings settings)
        {
            // Null dependencies fail here at construction rather than later inside Execute.
            _connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
            _jsonSettings = jsonSettings ?? throw new ArgumentNullException(nameof(jsonSettings));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public async Task<StoredProcedureResult> Execute(short areaId,
                                                         int cycleId,
                                                         short partTypeId,
                                                         IEnumerable<PressData> data,
                                                         InnerTransaction transaction)
        {
            var procedure = "Quality.InsertNumericPressDataValues";

            // The child transaction starts before serialization, so a failure to serialize is also
            // logged against this procedure.
            var databaseTransaction = transaction.CreateTransaction(procedure, TransactionType.ExecuteProcedureStarted);
            databaseTransaction.StartTransaction();
            try
            {
                // The whole sequence goes in as a single JSON document, shaped by the shared
                // default settings; an empty sequence becomes an empty JSON array.
                var mappedData = JsonConvert.SerializeObject(data, _jsonSettings.Default);

                using (var connection = _connectionService.Connect())
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@AreaId", areaId, DbType.Int16, ParameterDirection.Input);
                    parameters.Add("@CycleId", cycleId, DbType.Int32, ParameterDirection.Input);
                    parameters.Add("@PartTypeId", partTypeId, DbType.Int16, ParameterDirection.Input);
                    // No DbType is given, so Dapper infers the parameter type from the string
                    // value.
                    parameters.Add("@JsonMapping", mappedData);
                    parameters.Add("@Timestamp", DateTime.Now, DbType.DateTime2, size: 3);
                    parameters.Add("@VerboseLogging", _settings.VerboseLogging, DbType.Boolean);
                    parameters.Add("@Result", null, DbType.Int32, ParameterDirection.Output);
                    // An output string parameter needs an explicit size to receive a value, so the
                    // message is capped at 4000 characters.
                    parameters.Add("@ResultMessage", null, DbType.String, ParameterDirection.Output, 4000);

                    // This first log holds the inputs while both output parameters are still null.
                    databaseTransaction.AddParameters(TransactionType.ExecuteProcedureParameters, parameters);

                    await connection.QueryAsync(procedure, parameters, commandType: CommandType.StoredProcedure);

                    // Output values are filled in only after the command completes, so they must
                    // be read after the await.
                    var result = parameters.Get<int>("@Result");
                    var message = parameters.Get<string>("@ResultMessage");

                    databaseTransaction.AddParameters(TransactionType.ExecuteProcedureFinished, parameters);

                    var results = new StoredProcedureResult(result, message);
                    return results;
                }
            }
            catch
            {
                // Setting the type before the bare rethrow lets StopTransaction in finally record
                // the failed state, while the original exception and its stack trace still reach
                // the caller.
                databaseTransaction.Type = TransactionType.ExecuteProcedureFailed;
                throw;
            }
            finally
            {
                databaseTransaction.StopTransaction();
            }
        }
    }
}
