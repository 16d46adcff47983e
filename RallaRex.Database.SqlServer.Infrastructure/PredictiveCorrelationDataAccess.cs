/*
 * Queries quality correlation data for one area and time window in two ways. GetAsync<T> builds a
 * comma-separated list of T's own public property names and passes it to
 * Quality.PredictiveCorrelation, so the caller's result type decides which characteristic names
 * are requested and which properties receive them. GetCharacteristicsAsync returns NumericStdChar
 * rows from Report.GetCorrelationCharacteristics, filtered by three caller flags. Each call uses
 * its own connection from the injected service.
 */
namespace RallaRex.Database.SqlServer.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Threading.Tasks;
    using Dapper;
    using RallaRex.Database.Interfaces;
    using RallaRex.Database.Interfaces.Model.Core;
    using Core = RallaRex.Database.Interfaces.Model;

    public class PredictiveCorrelationDataAccess : IPredictiveCorrelationDataAccess
    {
        private readonly IDbConnectionService _connection;

        public PredictiveCorrelationDataAccess(IDbConnectionService connection)
        {
            this._connection = connection ?? throw new ArgumentNullException(nameof(connection));
        }

        public async Task<IEnumerable<T>> GetAsync<T>(
            short areaId, 
            DateTime startTimestamp, 
            DateTime endTimestamp, 
            short rowCount)
        {
            using (var connection = this._connection.Connect())
            {
                // DeclaredOnly leaves out inherited properties, and the filter drops any property
                // marked IgnoreDataMember. The query is lazy and runs when string.Join enumerates
                // it. Reflection gives no ordering guarantee for these properties.
                var props = typeof(T).GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public).Where(x =>
                        x.GetCustomAttributes<IgnoreDataMemberAttribute>().
                            Any() == false).
                    Select(x => x.Name);

                // Example: a T that declares public A, B and C, with C marked IgnoreDataMember,
                // yields "A,B".
                var names = string.Join(",", props);

                var parameters = new DynamicParameters();
                parameters.Add("@AreaId", areaId, System.Data.DbType.Int16);
                parameters.Add("@StartTimestamp", startTimestamp, System.Data.DbType.DateTime2, size: 3);
                parameters.Add("@EndTimestamp", endTimestamp, System.Data.DbType.DateTime2, size: 3);
                // Sent as a Unicode string with no size given, so its length is whatever the
                // joined names add up to.
                parameters.Add("@StdCharNames", names, System.Data.DbType.String);
                parameters.Add("@RowCount", rowCount, System.Data.DbType.Int16);

                // Rows are mapped back onto T, so the same type supplies both the requested names
                // and the target properties.
                return await connection.QueryAsync<T>(
                    "Quality.PredictiveCorrelation",
                    parameters,
                    commandType: System.Data.CommandType.StoredProcedure);
            }
        }

        public async Task<IEnumerable<NumericStdChar>> GetCharacteristicsAsync(
            short areaId, 
            DateTime startTimestamp, 
            DateTime endTimestamp,
            bool includeSecondary,
            bool includePress,
            bool includeRundown)
        {
            using (var connection = this._connection.Connect())
            {
                var parameters = new DynamicParameters();
                parameters.Add("@AreaId", areaId, System.Data.DbType.Int16);
                parameters.Add("@StartTimestamp", startTimestamp, System.Data.DbType.DateTime2, size: 3);
                parameters.Add("@EndTimestamp", endTimestamp, System.Data.DbType.DateTime2, size: 3);
                parameters.Add("@IncludeSecondaryStdChars", includeSecondary, System.Data.DbType.Boolean);
                parameters.Add("@IncludePressStdChars", includePress, System.Data.DbType.Boolean);
                parameters.Add("@IncludeRundownStdChars", includeRundown, System.Data.DbType.Boolean);
                // Unlike the three flags above, previous areas are always included, and callers
                // cannot turn this off.
                parameters.Add("@IncludePreviousAreas", true, System.Data.DbType.Boolean);

                return await connection.QueryAsync<NumericStdChar>(
                    "Report.GetCorrelationCharacteristics",
                    parameters,
                    commandType: System.Data.CommandType.StoredProcedure);
            }
        }
    }
}
