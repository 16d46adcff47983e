/*
 * Asks the Quality.UpdateReworkStrategy stored procedure to change the rework route for one part
 * and serial number, and returns the procedure's integer result and message. The call follows a
 * fixed sequence on a child of the caller's InnerTransaction: create, start, record inputs,
 * execute on a fresh connection, record outputs, then stop. If any step after the start throws,
 * the child is typed Failure and the exception is rethrown unchanged.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Enums;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class UpdateReworkStrategyService : IUpdateReworkStrategyService
    {
        private readonly IDbConnectionService _connectionService;
        /// <summary>
        /// Read only for VerboseLogging; no other setting is used here.
        /// </summary>
        private readonly DatabaseSettings _settings;

        public UpdateReworkStrategyService(IDbConnectionService connectionService,
            DatabaseSettings settings)
        {
            _connectionService = connectionService ?? throw new ArgumentNullException(
                                     nameof(connectionService));

            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        /// <summary>
        /// The caller's transaction must be non-null, because CreateTransaction is called on it
        /// before the try block.
        /// </summary>
        public async Task<StoredProcedureResult> Execute(int partId, int serialNumberId, short routeId, InnerTransaction transaction)
        {
            const string spname = "Quality.UpdateReworkStrategy";

            var innerTransaction = transaction.CreateTransaction(spname, 
                TransactionType.StoredProcedure);
            
            innerTransaction.StartTransaction();

            try
            {
                using (var connection = _connectionService.Connect())
                {
                    //build dynamic parameters dictionary
                    var parameters = new DynamicParameters();

                    parameters.Add("@PartId", partId, DbType.Int32);
                    parameters.Add("@SerialNumberId", serialNumberId, DbType.Int32);
                    // Route identifiers are sent as a 16-bit SQL smallint, so the short parameter
                    // maps directly without narrowing.
                    parameters.Add("@RouteId", routeId, DbType.Int16);
                    parameters.Add("@Timestamp", DateTime.Now, DbType.DateTime2, precision: 3);
                    parameters.Add("@VerboseLogging", _settings.VerboseLogging, DbType.Boolean);

                    // The size 4000 caps the returned message at 4000 characters of Unicode text.
                    parameters.Add("@Result", null, DbType.Int32, ParameterDirection.Output);
                    parameters.Add("@ResultMessage", null, DbType.String, ParameterDirection.Output, 4000);

                    //add query parameters to inner transaction
                    innerTransaction.AddParameters(TransactionType.Query, parameters);

                    //execute stored procedure
                    await connection.ExecuteAsync(spname, parameters,
                        commandType: CommandType.StoredProcedure);

                    //retrieve output parameters
                    var spResult = parameters.Get<int>("@Result");
                    // Read before the result parameters are recorded, so a missing or null @Result
                    // throws from Get<int> here and nothing is recorded as a result.
                    var spResultMessage = parameters.Get<string>("@ResultMessage");

                    //add result parameters to inner transaction
                    innerTransaction.AddParameters(TransactionType.Result, parameters);

                    return new StoredProcedureResult(spResult, spResultMessage);
                }
            }
            catch
            {
                // Type is overwritten only on the failure path; on success it keeps whatever value
                // CreateTransaction gave it.
                innerTransaction.Type = TransactionType.Failure;

                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
            finally
            {
                innerTransaction.StopTransaction();
            }
        }
    }
}
