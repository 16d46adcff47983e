/*
 * Reads which serial numbers carry which numeric standard characteristic values, with both keys
 * resolved to names through joins. Writes use the three Core stored procedures named below and a
 * reduced parameter shape.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class NumericStdCharSerialNumberDataAccess : SimpleDataAccess<NumericStdCharSerialNumber>
    {
        public NumericStdCharSerialNumberDataAccess(IDbConnectionService connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Keeps only the characteristic name, its value and the serial number. The ids and CacheId
        /// are left out.
        /// </summary>
        protected override object Map(NumericStdCharSerialNumber obj)
        {
            return new
            {
                obj.StdCharName,
                obj.StdCharValue,
                obj.SerialNumber
            };
        }

        /// <summary>
        /// CacheId is a row position, not a stored key. Rows are numbered from 1 in StdCharId, then
        /// StdCharValue order, so (1, 5.0) and (1, 7.0) get 1 and 2. The numbers shift when rows
        /// are added.
        /// </summary>
        protected override string GetSql => @"SELECT
                ROW_NUMBER() OVER (ORDER BY nsn.StdCharId, nsn.StdCharValue) AS CacheId,
                sc.StdCharName,
                sc.StdCharDesc,
                nsn.StdCharValue,
                sn.SerialNumber
            FROM Core.NumericStdCharSerialNumber AS nsn
            JOIN Core.NumericStdChar AS sc ON nsn.StdCharId = sc.StdCharId
            JOIN Core.SerialNumber AS sn ON nsn.SerialNumberId = sn.SerialNumberId";

        protected override string DeleteStoredProcedure => "Core.DeleteNumericStdCharSerialNumber";

        protected override string InsertStoredProcedure => "Core.InsertNumericStdCharSerialNumber";

        protected override string UpsertStoredProcedure => "Core.UpsertNumericStdCharSerialNumber";
    }
}
