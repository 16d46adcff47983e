/*
 * Workflow node for high/low limit data: a fresh GUID Identifier, a fixed Name, AutoStart on, an
 * empty Children list and a null Parent.
 */
using RallaRex.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class HighLowLimitDataEntity : IUniqueItem
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "High Low Limit Data Workflow";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
    }
}
