/*
 * Wires the shared data-access base to schedule increments. Reads return every row of
 * Schedule.ScheduleIncrement. Deletes, inserts and upserts go through the Schedule shift increment
 * stored procedures.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class ShiftIncrementDataAccess : SimpleDataAccess<ShiftIncrement>
    {
        public ShiftIncrementDataAccess(IDbConnectionService connection)
            : base(connection)
        {
        }

        protected override string DeleteStoredProcedure => "Schedule.DeleteShiftIncrement";

        protected override string InsertStoredProcedure => "Schedule.InsertShiftIncrement";

        protected override string UpsertStoredProcedure => "Schedule.UpsertShiftIncrement";

        protected override string GetSql => "SELECT * FROM Schedule.ScheduleIncrement";
    }
}
