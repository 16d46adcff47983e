/*
 * Gives SimpleDataAccess the select text and stored procedure names for serial number entities.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class SerialNumberDataAccess : SimpleDataAccess<SerialNumberEntity>
    {
        public SerialNumberDataAccess(IDbConnectionService connection)
            : base(connection)
        {
        }

        /// <summary>
        /// SELECT * maps every column present in Core.SerialNumber onto SerialNumberEntity
        /// properties of the same name.
        /// </summary>
        protected override string GetSql => "SELECT * FROM Core.SerialNumber";

        protected override string DeleteStoredProcedure => "Core.DeleteSerialNumber";

        protected override string InsertStoredProcedure => "Core.InsertSerialNumber";

        protected override string UpsertStoredProcedure => "Core.UpsertSerialNumber";
    }
}
