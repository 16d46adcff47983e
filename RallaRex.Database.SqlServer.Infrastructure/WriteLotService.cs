/*
 * Records a lot number against an area and part number by calling the Lot.InsertWriteData stored
 * procedure, returning the result code and message the procedure sets. The work runs on its own
 * connection inside a child of the caller's InnerTransaction. That child is started before any
 * work, receives the input and then the output parameter set, is typed Failure when an exception
 * escapes, and is stopped in the finally block whether the call succeeds or fails.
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
    public class WriteLotService : IWriteLotService
    {
        private readonly IDbConnectionService _connectionService;
        /// <summary>
        /// Only VerboseLogging is read from these settings, once per call.
        /// </summary>
        private readonly DatabaseSettings     _settings;

        public WriteLotService(IDbConnectionService connectionService, 
            DatabaseSettings settings)
        {
            _connectionService = connectionService ?? throw new ArgumentNullException(
                                     nameof(connectionService));

            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        /// <summary>
        /// Unlike the id-based services, this one identifies the area and part by text.
        /// </summary>
        public async Task<StoredProcedureResult> Execute(string areaName, string partNumber, 
            string lotNumber, InnerTransaction transaction)
        {
            const string spname = "Lot.InsertWriteData";

            var innerTransaction = transaction.CreateTransaction(spname, 
                TransactionType.StoredProcedure);
            
            innerTransaction.StartTransaction();

            try
            {
                using (var connection = _connectionService.Connect())
                {
                    //build dynamic parameters dictionary
                    var parameters = new DynamicParameters();

                    // Each text input is declared as non-Unicode with size 255, matching a
                    // varchar(255) parameter shape.
                    parameters.Add("@AreaName", areaName, DbType.AnsiString, size: 255);
                    parameters.Add("@PartNumber", partNumber, DbType.AnsiString, size: 255);
                    parameters.Add("@LotNumber", lotNumber, DbType.AnsiString, size: 255);
                    // DateTime.Now is taken when the parameters are built, not when the procedure
                    // runs, so the timestamp is the client's local time.
                    parameters.Add("@Timestamp", DateTime.Now, DbType.DateTime2, precision: 3);
                    parameters.Add("@VerboseLogging", _settings.VerboseLogging, DbType.Boolean);
                    
                    // Passed as null with direction Output, so the procedure alone decides the
                    // value read back after execution.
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

                    // This return leaves the using block first, so the connection is disposed, and
                    // then the finally block stops the child entry.
                    return new StoredProcedureResult(spResult, spResultMessage);
                }
            }
            catch
            {
                // This marks the child entry for failures from connecting, executing or reading
                // outputs alike.
                innerTransaction.Type = TransactionType.Failure;
                
                throw;
            }
            finally
            {
                innerTransaction.StopTransaction();
            }
        }
    }
}
