/*
 * Fetches high/low limit rows from the Process.GetHighLowLimitValues stored procedure for an area,
 * a part type and an optional route, and returns them paired with the procedure's status code and
 * message. The call is tracked by a child record created from the caller's InnerTransaction. It
 * records the parameters as a request before the query and as a response after it. It is flagged
 * as an error on any exception and is always stopped, whether the call succeeds or fails.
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
    public class HighLowLimitService : IHighLowLimitService
    {
        private readonly IDbConnectionService _connectionService;
        private readonly DatabaseSettings _settings;

        public HighLowLimitService(IDbConnectionService connectionService, DatabaseSettings settings)
        {
            _connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public async Task<Tuple<StoredProcedureResult, IEnumerable<HighLowLimit>>> Execute(short areaId, short partTypeId, short? routeId, InnerTransaction transaction)
        {
            var procedure = "Process.GetHighLowLimitValues";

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
                    // Dapper sends a null routeId as a database NULL rather than leaving the
                    // parameter out.
                    p.Add("@RouteId", routeId, DbType.Int16);
                    // The timestamp is the application machine's local clock time at the moment of
                    // the call, not UTC and not the database server's time.
                    p.Add("@Timestamp", DateTime.Now, DbType.DateTime2, size: 3);
                    p.Add("@VerboseLogging", _settings.VerboseLogging, DbType.Boolean);
                    p.Add("@Result", dbType: DbType.Int32, direction: ParameterDirection.Output);
                    // An output string needs a declared size, and 4000 bounds how much of the
                    // procedure's message comes back.
                    p.Add("@ResultMessage", dbType: DbType.String, direction: ParameterDirection.Output, size: 4000);
                    t.AddParameters(TransactionType.InternalRequest, p);

                    var set = await connection.QueryAsync<HighLowLimit>(procedure, param: p, commandType: CommandType.StoredProcedure);

                    // These values are read only after the query, because output parameters are
                    // populated once the result set has been consumed.
                    var result = p.Get<Int32>("@Result");
                    var resultMessage = p.Get<String>("@ResultMessage");
                    var proc = new StoredProcedureResult(result, resultMessage);
                    t.AddParameters(TransactionType.InternalResponse, p);

                    return new Tuple<StoredProcedureResult, IEnumerable<HighLowLimit>>(proc, set);
                }
            }
            catch
            {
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
