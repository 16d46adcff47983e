/*
 * Sends secondary serial number data for one cycle and part to the
 * Quality.InsertSecondarySerialNumberDataValues stored procedure as one JSON string and returns
 * its integer result and message. The flow matches the press and rundown services: a new
 * connection per call, parameters logged before and after execution, and the child transaction
 * marked failed on error and stopped in finally. Unlike those services, it takes no area or part
 * type and serializes with Newtonsoft's default settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

using Dapper;

using Newtonsoft.Json;

using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Enums;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class SecondaryDataService : ISecondaryDataService
    {
        private readonly IDbConnectionService _connectionService;
        private readonly DatabaseSettings _settings;

        public SecondaryDataService(IDbConnectionService connectionService,
                                    DatabaseSettings settings)
        {
            // Null dependencies are rejected at construction.
            _connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public async Task<StoredProcedureResult> Execute(int cycleId,
                                                         int partId,
                                                         IEnumerable<SecondaryData> data,
                                                         InnerTransaction transaction)
        {
            var procedure = "Quality.InsertSecondarySerialNumberDataValues";

            // The child transaction starts before serialization, so a serialization error is
            // logged against this procedure too.
            var databaseTransaction = transaction.CreateTransaction(procedure, TransactionType.ExecuteProcedureStarted);
            databaseTransaction.StartTransaction();
            try
            {
                // No settings object is passed, so property names and formats follow Newtonsoft's
                // defaults rather than the shared settings that the other data services use.
                var mappedData = JsonConvert.SerializeObject(data);

                using (var connection = _connectionService.Connect())
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@CycleId", cycleId, DbType.Int32, ParameterDirection.Input);
                    parameters.Add("@PartId", partId, DbType.Int32, ParameterDirection.Input);
                    // AnsiString sends the JSON as a non-Unicode string, unlike the press and
                    // rundown services, which let Dapper infer the type.
                    parameters.Add("@JsonMapping", mappedData, DbType.AnsiString, ParameterDirection.Input);
                    parameters.Add("@Timestamp", DateTime.Now, DbType.DateTime2, size: 3);
                    parameters.Add("@VerboseLogging", _settings.VerboseLogging, DbType.Boolean);
                    parameters.Add("@Result", null, DbType.Int32, ParameterDirection.Output);
                    // The output string needs this explicit size of 4000 to receive the
                    // procedure's message.
                    parameters.Add("@ResultMessage", null, DbType.String, ParameterDirection.Output, 4000);

                    databaseTransaction.AddParameters(TransactionType.ExecuteProcedureParameters, parameters);

                    await connection.QueryAsync(procedure, parameters, commandType: CommandType.StoredProcedure);

                    // The output values exist only after the awaited call has completed.
                    var result = parameters.Get<int>("@Result");
                    var message = parameters.Get<string>("@ResultMessage");

                    databaseTransaction.AddParameters(TransactionType.ExecuteProcedureFinished, parameters);

                    var results = new StoredProcedureResult(result, message);
                    return results;
                }
            }
            catch
            {
                // The type changes before the bare rethrow so that StopTransaction in finally
                // records a failure, and the caller still receives the original exception.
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
