/*
 * Holds a workflow GUID and an auto-start flag. TestingDefault gives each call a fresh
 * Guid.NewGuid value with AutoStart false.
 */
#region

using System;

#endregion

namespace RallaRex.Database.Interfaces.Model.Core
{
    public class Workflow
    {
        public static Workflow TestingDefault()
        {
            return new Workflow
            {
                WorkflowGuid = Guid.NewGuid(),
                AutoStart = false
            };
        }

        public Guid WorkflowGuid { get; set; }
        public bool AutoStart { get; set; }
    }
}
