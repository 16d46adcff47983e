/*
 * Reads the numeric standard characteristics flagged as defining, each paired with the part types
 * that give it a value. Deletes, inserts and upserts of those pairings go to the Core stored
 * procedures named below.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class DefiningNumericStdCharDataAccess : SimpleDataAccess<DefiningNumericStdChar>
    {
        public DefiningNumericStdCharDataAccess(IDbConnectionService connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Because of the LEFT JOIN, a defining characteristic with no part type link still appears
        /// as one row, with PartTypeId and StdCharValue null. A characteristic linked to three part
        /// types gives three rows.
        /// </summary>
        protected override string GetSql => @"SELECT
                    sc.StdCharId,
                    sc.StdCharDesc,
                    ptsc.PartTypeId,
                    ptsc.StdCharValue
                FROM Core.NumericStdChar AS sc
                LEFT JOIN Core.PartTypeDefiningNumericStdChar AS ptsc ON sc.StdCharId = ptsc.StdCharId
                WHERE sc.IsDefiningStdChar = 1";

        protected override string DeleteStoredProcedure => "Core.DeletePartTypeDefiningNumericStdChar";

        protected override string InsertStoredProcedure => "Core.InsertPartTypeDefiningNumericStdChar";

        protected override string UpsertStoredProcedure => "Core.UpsertPartTypeDefiningNumericStdChar";
    }
}
