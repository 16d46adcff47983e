/*
 * Workflow node carrying identity, display name, auto-start flag, parent link and a per-instance
 * empty child list, plus an ExecuteOnNokToBuild flag that defaults to false.
 */
using RallaRex.Interfaces;
using System;
using System.Collections.Generic;

using AutomatedSolutions.Win.Comm.AB;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class PressLimitEntity : IUniqueItem
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public new string Name { get; set; } = "Press Limit Workflow";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        public bool ExecuteOnNokToBuild { get; set; }
    }
}
