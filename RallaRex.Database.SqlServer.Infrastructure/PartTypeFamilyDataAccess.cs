/*
 * Wires the shared data-access base to part type families. Reads return every row of
 * Core.PartTypeFamily. Deletes, inserts and upserts go through the three stored procedures named
 * below.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class PartTypeFamilyDataAccess : SimpleDataAccess<PartTypeFamily>
    {
        public PartTypeFamilyDataAccess(IDbConnectionService connection)
            : base(connection)
        {
        }

        protected override string GetSql => "SELECT * FROM Core.PartTypeFamily";

        protected override string DeleteStoredProcedure => "Core.DeletePartTypeFamily";

        protected override string InsertStoredProcedure => "Core.InsertPartTypeFamily";

        protected override string UpsertStoredProcedure => "Core.UpsertPartTypeFamily";
    }
}
