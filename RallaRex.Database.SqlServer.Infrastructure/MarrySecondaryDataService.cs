/*
 * Passes a list of MarrySecondaryData items for one serial number id to a stored procedure as a
 * single JSON string, and gives back its result code and message. The call is wrapped in a child
 * of the caller's InnerTransaction, which receives the parameters as input before the call and as
 * output after it. On any exception the child is marked WriteDataException, and it is stopped on
 * every path.
 */
using Dapper;
using Newtonsoft.Json;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Enums;
using RallaRex.Interfaces.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class MarrySecondaryDataService : IMarrySecondaryDataService
    {
        private readonly IDbConnectionService _connectionService;
        private readonly DatabaseSettings _settings;

        public MarrySecondaryDataService(IDbConnectionService connectionService, DatabaseSettings settings)
        {
            _connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public async Task<StoredProcedureResult> Execute(int serialNumberId, IEnumerable<MarrySecondaryData> data, InnerTransaction transaction)
        {
            var storedProcedureName = "Quality.MarrySecondarySerialNumberDataValues";
            var innerTransaction = transaction.CreateTransaction(storedProcedureName, TransactionType.SpWrite);

            innerTransaction.StartTransaction();

            try
            {
                // JSON is built before the connection opens, so a serialization failure never
                // opens one. A null list serializes to the text null.
                var jsonMapping = JsonConvert.SerializeObject(data);

                using (var connection = _connectionService.Connect())
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@SerialNumberId", value: serialNumberId, dbType: DbType.Int32);
                    // Passed as non-Unicode varchar text.
                    parameters.Add("@JsonMapping", value: jsonMapping, dbType: DbType.AnsiString);
                    parameters.Add("@Timestamp", value: DateTime.Now, dbType: DbType.DateTime2, size: 3);
                    parameters.Add("@VerboseLogging", value: _settings.VerboseLogging, dbType: DbType.Boolean);
                    parameters.Add("@Result", dbType: DbType.Int32, direction: ParameterDirection.Output);
                    parameters.Add("@ResultMessage", dbType: DbType.String, size: 4000, direction: ParameterDirection.Output);

                    // Attached before executing, so the inputs stay on the child transaction even
                    // when the call fails.
                    innerTransaction.AddParameters(TransactionType.SpInput, parameters);

                    // Result rows are discarded. The outputs below are only filled once the
                    // procedure has finished.
                    await connection.QueryAsync(storedProcedureName, parameters, commandType: CommandType.StoredProcedure);

                    var result = parameters.Get<int>("@Result"); ;
                    var resultMessage = parameters.Get<string>("@ResultMessage"); ;

                    innerTransaction.AddParameters(TransactionType.SpOutput, parameters);

                    return new StoredProcedureResult(result, resultMessage);
                }

            }
            catch
            {
                // The child keeps this type when the finally block stops it, and throw rethrows
                // without resetting the stack trace.
                innerTransaction.Type = TransactionType.WriteDataException;
                throw;

            }
            finally
            {
                innerTransaction.StopTransaction();
            }
        }
    }
}
