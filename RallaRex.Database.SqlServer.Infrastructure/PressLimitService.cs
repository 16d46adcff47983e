/*
 * Fetches press limit rows from the Process.GetPressLimitValues stored procedure for an area, a
 * part type and an optional route, and returns them with the procedure's status code and message
 * as a tuple. A child record created from the caller's InnerTransaction wraps the call. That
 * record is started first and is given the parameter collection as a request before the query and
 * as a response afterwards. It is set to an error type if an exception occurs and is stopped in
 * the finally block on every path.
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
    public class PressLimitService : IPressLimitService
    {
        private readonly IDbConnectionService _connectionService;
        private readonly DatabaseSettings _settings;

        public PressLimitService(IDbConnectionService connectionService, DatabaseSettings settings)
        {
            _connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public async Task<Tuple<StoredProcedureResult, IEnumerable<PressLimit>>> Execute(short areaId, short partTypeId, short? routeId, InnerTransaction transaction)
        {
            var procedure = "Process.GetPressLimitValues";

            var t = transaction.CreateTransaction(procedure, TransactionType.Internal);
            t.StartTransaction();
            try
            {
                using (var connection = _connectionService.Connect())
                {
                    //  PARAMETERS
                    var p = new DynamicParameters();
                    p.Add("@AreaId", areaId, DbType.Int16);
                    p.Add("@PartTypeId", partTypeId, DbType.Int16);
                    // A null route reaches the procedure as a database NULL, because Dapper
                    // converts null parameter values.
                    p.Add("@RouteId", routeId, DbType.Int16);
                    // The procedure receives the application's local time at the moment of the
                    // call, not a UTC or server-side value.
                    p.Add("@Timestamp", DateTime.Now, DbType.DateTime2, size: 3);
                    p.Add("@VerboseLogging", _settings.VerboseLogging, DbType.Boolean);
                    p.Add("@Result", dbType: DbType.Int32, direction: ParameterDirection.Output);
                    p.Add("@ResultMessage", dbType: DbType.String, direction: ParameterDirection.Output, size: 4000);
                    t.AddParameters(TransactionType.InternalRequest, p);

                    // The rows are buffered by Dapper before this returns, so the output
                    // parameters can be read next and the sequence stays usable after the
                    // connection is disposed.
                    var set = await connection.QueryAsync<PressLimit>(procedure, param: p, commandType: CommandType.StoredProcedure);

                    var result = p.Get<Int32>("@Result");
                    var resultMessage = p.Get<String>("@ResultMessage");
                    var proc = new StoredProcedureResult(result, resultMessage);
                    t.AddParameters(TransactionType.InternalResponse, p);

                    return new Tuple<StoredProcedureResult, IEnumerable<PressLimit>>(proc, set);
                }
            }
            catch
            {
                // The error flag is set before the finally block stops the record, and the
                // exception is rethrown unchanged.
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
