/*
 * Supplies the Route table query and the delete, insert and upsert stored procedure names to its
 * SimpleDataAccess base for Model.Route, and adds no logic of its own.
 */
namespace RallaRex.Database.SqlServer.Infrastructure
{
    using RallaRex.Database.Interfaces;
    using Model = RallaRex.Database.Interfaces.Model;

    public class RouteDataAccess : SimpleDataAccess<Model.Route>
    {
        public RouteDataAccess(IDbConnectionService connection) : base(connection)
        {
        }

        protected override string GetSql => "SELECT * FROM Process.Route";

        protected override string DeleteStoredProcedure => "Process.DeleteRoute";

        protected override string InsertStoredProcedure => "Process.InsertRoute";

        protected override string UpsertStoredProcedure => "Process.UpsertRoute";
    }
}
