/*
 * Reads operation correlation rows from the Quality.OperationCorrelation stored procedure and maps
 * each row to the caller's type T. The characteristic names the procedure should return are
 * derived from T's own properties, so the result type itself selects the columns requested.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using Dapper;

using RallaRex.Database.Interfaces;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class OperationCorrelationDataAccess : IOperationCorrelationDataAccess
    {
        private readonly IDbConnectionService _connection;

        public OperationCorrelationDataAccess(IDbConnectionService connection)
        {
            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
        }

        /// <summary>
        /// Generic method to return operation correlation data from a stored procedure.
        /// </summary>
        public async Task<IEnumerable<T>> GetAsync<T>(short operationId, string areaIds, DateTime startTimestamp, DateTime endTimestamp, short rowCount)
        {
            using (IDbConnection connection = _connection.Connect())
            {
                // Only public instance properties declared directly on T are used, not inherited
                // ones. The row identifiers CycleTimestamp, CycleId and PartId are dropped. For a
                // T with CycleId, Width and Height, this sends "Width,Height", with commas and no
                // spaces.
                string stdCharNames = string.Join(",", typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .Select(x => x.Name)
                        .Where(x => x != "CycleTimestamp" && x != "CycleId" && x != "PartId"));

                DynamicParameters parameters = new DynamicParameters();
                parameters.Add("@OperationId", operationId, DbType.Int16);
                parameters.Add("@AreaIds", areaIds, DbType.String);
                // Both timestamps are sent as datetime2 with precision 3.
                parameters.Add("@StartTimestamp", startTimestamp, DbType.DateTime2, precision: 3);
                parameters.Add("@EndTimestamp", endTimestamp, DbType.DateTime2, precision: 3);
                // AnsiString sends the name list as varchar rather than nvarchar.
                parameters.Add("@StdCharNames", stdCharNames, DbType.AnsiString);
                parameters.Add("@RowCount", rowCount, DbType.Int16);

                // Dapper matches result columns to T's properties by name. Any characteristic
                // column without a matching property is simply not set.
                return await connection.QueryAsync<T>("Quality.OperationCorrelation", parameters, commandType: CommandType.StoredProcedure);
            }
        }
    }
}
