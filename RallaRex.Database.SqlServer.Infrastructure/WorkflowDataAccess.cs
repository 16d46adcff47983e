/*
 * Gives SimpleDataAccess the select text and stored procedure names for workflows.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class WorkflowDataAccess : SimpleDataAccess<Workflow>
    {
        public WorkflowDataAccess(IDbConnectionService connection)
            : base(connection)
        {
        }

        /// <summary>
        /// SELECT * maps every column of Core.Workflow onto the Workflow properties of the same
        /// name.
        /// </summary>
        protected override string GetSql => "SELECT * FROM Core.Workflow";

        protected override string DeleteStoredProcedure => "Core.DeleteWorkflow";

        protected override string InsertStoredProcedure => "Core.InsertWorkflow";

        protected override string UpsertStoredProcedure => "Core.UpsertWorkflow";
    }
}
