/*
 * Two independent workflow node types with identical tree fields. Each instance gets its own GUID
 * string and its own empty Children list, so sibling instances never share children. Parent stays
 * null until whatever builds the tree assigns it.
 */
using RallaRex.Interfaces;
using System;
using System.Collections.Generic;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class DivorceSecondaryDataEntity : IUniqueItem
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "Divorce Secondary Data Workflow";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        /// <summary>
        /// Defaults to false because no initializer is given; nothing in this class reads it.
        /// </summary>
        public bool ExecuteOnNokToBuild { get; set; }
    }

    public class SecondaryDataEntity : IUniqueItem
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "Secondary Data Workflow";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
    }
}
