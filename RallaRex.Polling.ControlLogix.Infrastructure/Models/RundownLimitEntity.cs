/*
 * Workflow node with identity, display name, auto-start flag, parent link and a child list created
 * empty for each instance; ExecuteOnNokToBuild is false unless set.
 */
using RallaRex.Interfaces;
using System;
using System.Collections.Generic;

using AutomatedSolutions.Win.Comm.AB;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class RundownLimitEntity : IUniqueItem
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public new string Name { get; set; } = "Rundown Limit Workflow (Array)";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        public bool ExecuteOnNokToBuild { get; set; }
    }
}
