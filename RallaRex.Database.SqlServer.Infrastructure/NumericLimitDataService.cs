/*
 * Sends a batch of numeric limit records to the Quality.InsertNumericLimitDataValues stored
 * procedure as one JSON string and returns the procedure's result code and message. It follows the
 * same steps as the numeric data service, differing only in record type and procedure name. A
 * child InnerTransaction is created from the caller's transaction and started before any work. The
 * parameters are recorded on it as Input, and again as Output after execution. Failures mark it
 * Failure and rethrow, and it is stopped in every case.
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
    public class NumericLimitDataService : INumericLimitDataService
    {
        private readonly IDbConnectionService _connectionService;
        private readonly IJsonSettings _jsonSettings;
        private readonly DatabaseSettings _settings;

        public NumericLimitDataService(IDbConnectionService connectionService, IJsonSettings jsonSettings, DatabaseSettings settings)
        {
            _connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
            _jsonSettings = jsonSettings ?? throw new ArgumentNullException(nameof(jsonSettings));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public async Task<StoredProcedureResult> Execute(short areaId, int cycleId, short partTypeId, IEnumerable<NumericLimitData> data, InnerTransaction transaction)
        {
            string transName = "Quality.InsertNumericLimitDataValues";
            // The procedure name doubles as the child transaction's name.
            InnerTransaction trans = transaction.CreateTransaction(transName, TransactionType.Database);
            trans.StartTransaction();

            try
            {
                // Serialization happens inside try, so a serializer exception also marks the
                // transaction as failed.
                var jsonToLog = JsonConvert.SerializeObject(data, _jsonSettings.Default);

                using (IDbConnection conn = _connectionService.Connect())
                {
                    var dynamicParameters = new DynamicParameters();
                    dynamicParameters.Add("@AreaId", areaId, DbType.Int16);
                    dynamicParameters.Add("@CycleId", cycleId, DbType.Int32);
                    // The three id parameters keep the exact widths of the method arguments:
                    // Int16, Int32 and Int16.
                    dynamicParameters.Add("@PartTypeId", partTypeId, DbType.Int16); 
                    dynamicParameters.Add("@JsonMapping", jsonToLog, DbType.AnsiString);
                    // This is local time with millisecond precision, taken just before the call.
                    dynamicParameters.Add("@Timestamp", DateTime.Now, DbType.DateTime2, precision: 3); //we want 3 decimal places
                    dynamicParameters.Add("@VerboseLogging", _settings.VerboseLogging, DbType.Boolean);
                    dynamicParameters.Add("@Result", dbType: DbType.Int32, direction: ParameterDirection.Output);
                    // @Result and @ResultMessage carry no input value; the procedure fills them.
                    // The message is limited to 4000 characters.
                    dynamicParameters.Add("@ResultMessage", dbType: DbType.String, direction: ParameterDirection.Output, size: 4000);

                    trans.AddParameters(TransactionType.Input, dynamicParameters);

                    // Any result rows are ignored; only the output parameters are used.
                    await conn.QueryAsync(transName, dynamicParameters, commandType: CommandType.StoredProcedure);

                    int result = dynamicParameters.Get<int>("@Result");
                    string resultMessage = dynamicParameters.Get<string>("@ResultMessage");

                    // The same DynamicParameters object is logged again, now holding the output
                    // values.
                    trans.AddParameters(TransactionType.Output, dynamicParameters);

                    return new StoredProcedureResult(result, resultMessage);
                }
            }
            catch
            {
                trans.Type = TransactionType.Failure;
                throw;
            }
            finally
            {
                // This runs after a return or a rethrow, so the child transaction is always
                // closed.
                trans.StopTransaction();
            }
        }
    }
}
