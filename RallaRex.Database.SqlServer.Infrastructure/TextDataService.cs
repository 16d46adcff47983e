/*
 * Sends a batch of text data records to the Quality.InsertTextDataValues stored procedure as one
 * JSON string and returns the procedure's result code and message. Each call opens its own
 * connection. A child entry created from the caller's InnerTransaction brackets the call: it is
 * started first, receives the input parameters before execution and the output parameters after
 * it, is flagged as Failure if anything throws, and is stopped in every case.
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
    public class TextDataService : ITextDataService
    {
        private readonly IDbConnectionService _connectionService;
        /// <summary>
        /// Supplies the VerboseLogging flag that is passed to the procedure on every call.
        /// </summary>
        private readonly DatabaseSettings _settings;

        public TextDataService(IDbConnectionService connectionService,
            DatabaseSettings settings)
        {
            _connectionService = connectionService ?? throw new ArgumentNullException(
                nameof(connectionService));

            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        /// <summary>
        /// If transaction is null, CreateTransaction throws before the try block, so there is no
        /// child entry to mark failed or stop.
        /// </summary>
        public async Task<StoredProcedureResult> Execute(short areaId, int cycleId, short partTypeId,
            IEnumerable<TextData> data, InnerTransaction transaction)
        {
            const string spname = "Quality.InsertTextDataValues";

            var innerTransaction = transaction.CreateTransaction(spname, 
                TransactionType.StoredProcedure);
            
            innerTransaction.StartTransaction();

            try
            {
                // Serialized inside the try, so a serialization error is also recorded as Failure;
                // Newtonsoft turns a null sequence into the text null and an empty one into [].
                var jsonMapping = JsonConvert.SerializeObject(data);

                using (var connection = _connectionService.Connect())
                {
                    //build dynamic parameters dictionary
                    var parameters = new DynamicParameters();

                    parameters.Add("@AreaId", areaId, DbType.Int16);
                    parameters.Add("@CycleId", cycleId, DbType.Int32);
                    parameters.Add("@PartTypeId", partTypeId, DbType.Int16);
                    parameters.Add("@JsonMapping", jsonMapping, DbType.AnsiString);
                    // Local clock time at the moment of the call, sent with millisecond precision.
                    parameters.Add("@Timestamp", DateTime.Now, DbType.DateTime2, precision: 3);
                    parameters.Add("@VerboseLogging", _settings.VerboseLogging, DbType.Boolean);

                    // Dapper fills output parameters only after ExecuteAsync completes, which is
                    // why they are read after the call; if the procedure leaves @Result null,
                    // Get<int> throws and the catch marks Failure.
                    parameters.Add("@Result", null, DbType.Int32, ParameterDirection.Output);
                    parameters.Add("@ResultMessage", null, DbType.String, ParameterDirection.Output, 4000);

                    //add query parameters to inner transaction
                    innerTransaction.AddParameters(TransactionType.Query, parameters);

                    //execute stored procedure
                    await connection.ExecuteAsync(spname, parameters,
                        commandType: CommandType.StoredProcedure);

                    //retrieve output parameters
                    var spResult = parameters.Get<int>("@Result");
                    var spResultMessage = parameters.Get<string>("@ResultMessage");

                    //add result parameters to inner transaction
                    innerTransaction.AddParameters(TransactionType.Result, parameters);

                    return new StoredProcedureResult(spResult, spResultMessage);
                }
            }
            catch
            {
                innerTransaction.Type = TransactionType.Failure;

                throw;
            }
            finally
            {
                // Runs after the using block has already disposed the connection, on both the
                // return path and the rethrow path.
                innerTransaction.StopTransaction();
            }
        }
    }
}
