/*
 * Sends a batch of rundown data to the Quality.InsertNumericRundownDataValues stored procedure as
 * one JSON string and returns the procedure's integer result and message. It works like
 * PressDataService: it opens a fresh connection per call, logs the parameters before and after
 * execution on a child transaction, and marks that transaction failed on any exception before it
 * is stopped in finally. Only the data type and procedure name differ.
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
    public class RundownDataService : IRundownDataService
    {
        private readonly IDbConnectionService _connectionService;
        private readonly IJsonSettings _jsonSettings;
        private readonly DatabaseSettings _settings;

        public RundownDataService(IDbConnectionService connectionService,
                                  IJsonSettings jsonSettings,
                                  DatabaseSettings settings)
        {
            // A null dependency throws here, so Execute can use the fields without checks.
            _connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
            _jsonSettings = jsonSettings ?? throw new ArgumentNullException(nameof(jsonSettings));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public async Task<StoredProcedureResult> Execute(short areaId,
                                                         int cycleId,
                                                         short partTypeId,
                                                         IEnumerable<RundownData> data,
                                                         InnerTransaction transaction)
        {
            var procedure = "Quality.InsertNumericRundownDataValues";

            // Creating and starting the child transaction first means any later failure, including
            // serialization, is attributed to this procedure.
            var databaseTransaction = transaction.CreateTransaction(procedure, TransactionType.ExecuteProcedureStarted);
            databaseTransaction.StartTransaction();
            try
            {
                // The shared default JSON settings decide property names and formats that the
                // procedure must parse; for example, two items serialize to a two-element array.
                var mappedData = JsonConvert.SerializeObject(data, _jsonSettings.Default);

                using (var connection = _connectionService.Connect())
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@AreaId", areaId, DbType.Int16, ParameterDirection.Input);
                    parameters.Add("@CycleId", cycleId, DbType.Int32, ParameterDirection.Input);
                    parameters.Add("@PartTypeId", partTypeId, DbType.Int16, ParameterDirection.Input);
                    // Without an explicit DbType, Dapper chooses the type from the .NET string.
                    parameters.Add("@JsonMapping", mappedData);
                    parameters.Add("@Timestamp", DateTime.Now, DbType.DateTime2, size: 3);
                    parameters.Add("@VerboseLogging", _settings.VerboseLogging, DbType.Boolean);
                    parameters.Add("@Result", null, DbType.Int32, ParameterDirection.Output);
                    // The 4000 size is what lets the output string come back; without a size,
                    // SqlClient rejects a variable-length output parameter.
                    parameters.Add("@ResultMessage", null, DbType.String, ParameterDirection.Output, 4000);

                    // Logged before execution, when the outputs have no value yet.
                    databaseTransaction.AddParameters(TransactionType.ExecuteProcedureParameters, parameters);

                    await connection.QueryAsync(procedure, parameters, commandType: CommandType.StoredProcedure);

                    // These reads only work after the awaited call, because the outputs are
                    // written when the command finishes.
                    var result = parameters.Get<int>("@Result");
                    var message = parameters.Get<string>("@ResultMessage");

                    // The second log captures the same parameters now holding the procedure's
                    // result and message.
                    databaseTransaction.AddParameters(TransactionType.ExecuteProcedureFinished, parameters);

                    var results = new StoredProcedureResult(result, message);
                    return results;
                }
            }
            catch
            {
                // The failed type is set before rethrowing so that the finally block stops the
                // transaction in the failed state; the bare throw keeps the original stack trace.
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
