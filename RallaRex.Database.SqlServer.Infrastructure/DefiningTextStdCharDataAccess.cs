/*
 * Gives SimpleDataAccess the query text and stored procedure names for defining text standard
 * characteristics and their part-type values.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class DefiningTextStdCharDataAccess : SimpleDataAccess<DefiningTextStdChar>
    {
        public DefiningTextStdCharDataAccess(IDbConnectionService connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Column and table names come from property names via nameof, so renaming a model property
        /// changes the SQL. The LEFT JOIN keeps every defining characteristic even when no part
        /// type uses it. Such rows have null PartTypeId and StdCharValue, and a characteristic
        /// linked to three part types appears three times.
        /// </summary>
        protected override string GetSql => $@"SELECT
                    sc.{nameof(DefiningTextStdChar.StdCharId)},
                    sc.{nameof(DefiningTextStdChar.StdCharDesc)},
                    ptsc.{nameof(DefiningTextStdChar.PartTypeId)},
                    ptsc.{nameof(DefiningTextStdChar.StdCharValue)}
                FROM Core.{nameof(TextStdChar)} AS sc
                LEFT JOIN Core.PartTypeDefiningTextStdChar AS ptsc ON sc.{nameof(DefiningTextStdChar.StdCharId)} = ptsc.{nameof(DefiningTextStdChar.StdCharId)}
                WHERE sc.{nameof(TextStdChar.IsDefiningStdChar)} = 1";

        protected override string DeleteStoredProcedure => "Core.DeletePartTypeDefiningTextStdChar";

        protected override string InsertStoredProcedure => "Core.InsertPartTypeDefiningTextStdChar";

        protected override string UpsertStoredProcedure => "Core.UpsertPartTypeDefiningTextStdChar";
    }
}
