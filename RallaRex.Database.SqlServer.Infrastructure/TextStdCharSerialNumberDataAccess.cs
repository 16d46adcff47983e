/*
 * Gives SimpleDataAccess the query and procedure names for links between text standard
 * characteristics and serial numbers. It also narrows the object handed back by Map to the
 * natural-key fields.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.CacheEntity.SerialNumber;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Database.Interfaces.Model.Core;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class TextStdCharSerialNumberDataAccess : SimpleDataAccess<TextStdCharSerialNumber>
    {
        public TextStdCharSerialNumberDataAccess(IDbConnectionService connection)
            : base(connection)
        {
        }

        /// <summary>
        /// The projection carries only StdCharName, StdCharValue and SerialNumber, with no database
        /// IDs, so anything built from it can identify the link only by these names and values.
        /// </summary>
        protected override object Map(TextStdCharSerialNumber obj)
        {
            return new
            {
                obj.StdCharName,
                obj.StdCharValue,
                obj.SerialNumber
            };
        }

        /// <summary>
        /// CacheId is a row number ordered by StdCharId and then StdCharValue, for example 1, 2, 3
        /// and so on, so it shifts when rows are added or removed. Both joins are inner joins, so a
        /// link without a matching characteristic or serial number row is left out.
        /// </summary>
        protected override string GetSql => $@"SELECT
                ROW_NUMBER() OVER (ORDER BY nsn.{nameof(TextStdChar.StdCharId)}, nsn.{nameof(TextStdCharSerialNumberEntity.StdCharValue)}) AS CacheId,
                sc.{nameof(TextStdChar.StdCharName)},
                sc.{nameof(TextStdChar.StdCharDesc)},
                nsn.{nameof(TextStdCharSerialNumberEntity.StdCharValue)},
                sn.{nameof(TextStdCharSerialNumberEntity.SerialNumber)}
            FROM Core.{nameof(TextStdCharSerialNumber)} AS nsn
            JOIN Core.TextStdChar AS sc ON nsn.{nameof(TextStdChar.StdCharId)} = sc.{nameof(TextStdChar.StdCharId)}
            JOIN Core.SerialNumber AS sn ON nsn.{nameof(TextStdCharSerialNumberEntity.SerialNumberId)} = sn.{nameof(TextStdCharSerialNumberEntity.SerialNumberId)}";

        protected override string DeleteStoredProcedure => "Core.DeleteTextStdCharSerialNumber";

        protected override string InsertStoredProcedure => "Core.InsertTextStdCharSerialNumber";

        protected override string UpsertStoredProcedure => "Core.UpsertTextStdCharSerialNumber";
    }
}
