/*
 * Gives SimpleDataAccess the select text, key lookup query and stored procedure names for text
 * standard characteristics.
 */
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.Interfaces;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class TextStdCharDataAccess : SimpleDataAccess<TextStdChar>
    {
        public TextStdCharDataAccess(IDbConnectionService connection)
            : base(connection)
        {
        }

        protected override string GetSql => "SELECT * FROM Core.TextStdChar";

        protected override string GetPrimaryKeyByAlternateKey => $"SELECT {nameof(TextStdChar.StdCharId)} FROM Core.TextStdChar WHERE {nameof(TextStdChar.StdCharName)} = @{nameof(TextStdChar.StdCharName)}";

        protected override string DeleteStoredProcedure => "Core.DeleteTextStdChar";

        protected override string InsertStoredProcedure => "Core.InsertTextStdChar";

        protected override string UpsertStoredProcedure => "Core.UpsertTextStdChar";
    }
}
