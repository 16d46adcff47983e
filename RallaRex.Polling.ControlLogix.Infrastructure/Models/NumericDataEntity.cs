/*
 * Workflow node for numeric data: a fresh GUID Identifier, a fixed Name, AutoStart on, an empty
 * Children list and a null Parent.
 */
using RallaRex.Interfaces;
using System;
using System.Collections.Generic;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class NumericDataEntity : IUniqueItem
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "Numeric Data Workflow";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
    }
}
