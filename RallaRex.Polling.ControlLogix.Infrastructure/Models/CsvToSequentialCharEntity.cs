/*
 * Plain settings object for one workflow node. Each new instance gets a fresh GUID string as
 * Identifier, a fixed display name, AutoStart on, an empty Children list and a null Parent.
 */
using RallaRex.Interfaces;
using System;
using System.Collections.Generic;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class CsvToSequentialCharEntity : IUniqueItem
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "CSV to Sequential Characteristic Workflow";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
    }
}
