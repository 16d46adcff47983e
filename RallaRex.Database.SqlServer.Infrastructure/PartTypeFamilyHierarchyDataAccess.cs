/*
 * Builds a flat list of part type family and part type pairs. It joins Core.PartTypeFamily to
 * Core.PartType and lets Dapper split each row into a hierarchy entry, its PartTypeFamily and its
 * PartType.
 */
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class PartTypeFamilyHierarchyDataAccess : SimpleGetDataAccess<PartTypeFamilyHierarchy>
    {
        public PartTypeFamilyHierarchyDataAccess(IDbConnectionService connection)
            : base(connection)
        {
        }

        public override async Task<IEnumerable<PartTypeFamilyHierarchy>> GetAsync()
        {
            using (var connection = Connection.Connect())
            {
                const string sql = @"SELECT
                                      ptf.PartTypeFamilyId,
                                      pt.PartTypeId,
                                      ptf.*,
                                      pt.*
                                    FROM Core.PartTypeFamily AS ptf
                                    LEFT JOIN Core.PartType AS pt ON ptf.PartTypeFamilyId = pt.PartTypeFamilyId";

                // Each row yields its own hierarchy object. A family with four part types appears
                // four times, and because of the LEFT JOIN a family with no part type still
                // appears once.
                return await connection.QueryAsync<PartTypeFamilyHierarchy, PartTypeFamily, PartType, PartTypeFamilyHierarchy>(sql, (partTypeFamilyHierarchy, partTypeFamily, partType) =>
                {
                    partTypeFamilyHierarchy.PartTypeFamily = partTypeFamily;
                    partTypeFamilyHierarchy.PartType = partType;

                    return partTypeFamilyHierarchy;
                },
                splitOn: "PartTypeFamilyId, PartTypeId");
            }
        }

        public override string GetSql => string.Empty;
    }
}
