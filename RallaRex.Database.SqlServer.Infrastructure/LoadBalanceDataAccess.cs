/*
 * Asks the database, per host name, which load-balance mode applies by calling dbo.LoadBalance and
 * converting the scalar result to LoadBalanceEnum.
 */
using System;
using System.Data;
using System.Threading.Tasks;

using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Enums;
using Dapper;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class LoadBalanceDataAccess : ILoadBalanceDataAccess
    {
        private readonly IDbConnectionService _connectionService;

        public LoadBalanceDataAccess(IDbConnectionService connectionService)
        {
            _connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
        }

        public async Task<LoadBalanceEnum> Get(string hostName)
        {
            using (IDbConnection context = _connectionService.Connect())
            {
                DynamicParameters parameters = new DynamicParameters();
                // The host name is sent as an nvarchar input parameter with a declared size of
                // 128.
                parameters.Add("@HostName", hostName, DbType.String, ParameterDirection.Input, 128);
                // If the procedure returns no row, Dapper yields default(LoadBalanceEnum), the
                // enum value for zero.
                return await context.ExecuteScalarAsync<LoadBalanceEnum>("dbo.LoadBalance", parameters, commandType: CommandType.StoredProcedure);
            }
        }
    }
}
