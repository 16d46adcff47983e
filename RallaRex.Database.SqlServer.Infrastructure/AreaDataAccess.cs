/*
 * Wires the shared data-access base to areas. Reads return every row of Core.Area. Deletes,
 * inserts and upserts go through the three Core area stored procedures named below.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    /// <summary>
    ///     Provides data access methods to the `Core.Area` table.
    /// </summary>
    public class AreaDataAccess : SimpleDataAccess<Area>
    {
        public AreaDataAccess(IDbConnectionService connection) : base(connection)
        {
        }

        protected override string GetSql => @"SELECT * FROM Core.Area";

        protected override string DeleteStoredProcedure => "Core.DeleteArea";

        protected override string InsertStoredProcedure => "Core.InsertArea";

        protected override string UpsertStoredProcedure => "Core.UpsertArea";
    }
}
