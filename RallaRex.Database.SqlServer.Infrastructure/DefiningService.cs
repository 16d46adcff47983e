/*
 * Runs the Core.GetPartTypeDefiningStdCharValues stored procedure for one part type and returns
 * its rows together with the procedure's status code and message. Each call is tracked by a child
 * record made from the caller's InnerTransaction. That record is started before the connection
 * opens and receives the parameter set both before and after the query. It is marked as an error
 * if anything throws and is stopped in every case.
 */
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Database.Interfaces.Model.GetBuild;
using RallaRex.Interfaces.Enums;
using RallaRex.Interfaces.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class DefiningService : IDefiningService
    {
        private readonly IDbConnectionService _connectionService;
        private readonly DatabaseSettings _settings;

        public DefiningService(IDbConnectionService connectionService, DatabaseSettings settings)
        {
            _connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public async Task<Tuple<StoredProcedureResult, IEnumerable<DefiningValue>>> Execute(short partTypeId, InnerTransaction transaction)
        {
            var procedure = "Core.GetPartTypeDefiningStdCharValues";

            var t = transaction.CreateTransaction(procedure, TransactionType.Internal);
            t.StartTransaction();
            try
            {
                using (var connection = _connectionService.Connect())
                {
                    //  PARAMETERS
                    var p = new DynamicParameters();
                    p.Add("@PartTypeId", partTypeId, DbType.Int16);
                    p.Add("@VerboseLogging", _settings.VerboseLogging, DbType.Boolean);
                    p.Add("@Result", dbType: DbType.Int32, direction: ParameterDirection.Output);
                    p.Add("@ResultMessage", dbType: DbType.String, direction: ParameterDirection.Output, size: 4000);
                    t.AddParameters(TransactionType.InternalRequest, p);

                    // Dapper buffers rows by default, so the sequence is already filled before the
                    // using block disposes the connection, and the output parameters below can be
                    // read once this call returns.
                    var results = await connection.QueryAsync<DefiningValue>(procedure, param: p, commandType: CommandType.StoredProcedure);

                    var result = p.Get<Int32>("@Result");
                    var resultMessage = p.Get<String>("@ResultMessage");
                    var proc = new StoredProcedureResult(result, resultMessage);
                    t.AddParameters(TransactionType.InternalResponse, p);

                    return new Tuple<StoredProcedureResult, IEnumerable<DefiningValue>>(proc, results);
                }
            }
            catch
            {
                // The record is flagged as failed before it is stopped in the finally block, and
                // the bare throw passes the original exception and stack trace to the caller.
                t.Type = TransactionType.InternalError;
                throw;
            }
            finally
            {
                t.StopTransaction();
            }
        }
    }
}
