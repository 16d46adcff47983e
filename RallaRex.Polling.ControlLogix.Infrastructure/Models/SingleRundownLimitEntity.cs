/*
 * Workflow node holding identity, display name, auto-start flag, parent link and an empty child
 * list per instance, plus ExecuteOnNokToBuild, which starts false until it is assigned.
 */
using RallaRex.Interfaces;
using System;
using System.Collections.Generic;

using AutomatedSolutions.Win.Comm.AB;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class SingleRundownLimitEntity : IUniqueItem
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public new string Name { get; set; } = "Rundown Limit Workflow (Single)";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        public bool ExecuteOnNokToBuild { get; set; }
    }
}
