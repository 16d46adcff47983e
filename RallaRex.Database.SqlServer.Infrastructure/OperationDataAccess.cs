/*
 * Wires the shared data-access base to operations. Reads return every row of Core.Operation.
 * Deletes, inserts and upserts go through the three Core operation stored procedures named below.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    /// <summary>
    ///     Provides data access methods to the `Core.Operation` table
    /// </summary>
    public class OperationDataAccess : SimpleDataAccess<Operation>
    {
        public OperationDataAccess(IDbConnectionService connection) : base(connection)
        {
        }

        protected override string GetSql => @"SELECT * FROM Core.Operation";

        protected override string DeleteStoredProcedure => "Core.DeleteOperation";

        protected override string InsertStoredProcedure => "Core.InsertOperation";

        protected override string UpsertStoredProcedure => "Core.UpsertOperation";
    }
}
