/*
 * Builds a flat list of operation–area pairs. It joins Core.Operation to Core.Area and lets Dapper
 * split each row into a hierarchy entry, its Operation and its Area.
 */
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class OperationHierarchyDataAccess : SimpleGetDataAccess<OperationHierarchy>
    {
        public OperationHierarchyDataAccess(IDbConnectionService connection)
            : base(connection)
        {
        }

        public override async Task<IEnumerable<OperationHierarchy>> GetAsync()
        {
            using (var connection = Connection.Connect())
            {
                const string sql = @"SELECT
                                      o.OperationId,
                                      a.AreaId,
                                      o.*,
                                      a.*
                                    FROM Core.Operation AS o
                                    LEFT JOIN Core.Area AS a ON o.OperationId = a.OperationId";

                // Each row yields its own hierarchy object. An operation with three areas appears
                // three times, and because of the LEFT JOIN an operation with no area still
                // appears once.
                return await connection.QueryAsync<OperationHierarchy, Operation, Area, OperationHierarchy>(sql, (operationHierarchy, operation, area) =>
                {
                    operationHierarchy.Operation = operation;
                    operationHierarchy.Area = area;

                    return operationHierarchy;
                },
                splitOn: "OperationId, AreaId");
            }
        }

        public override string GetSql => string.Empty;
    }
}
