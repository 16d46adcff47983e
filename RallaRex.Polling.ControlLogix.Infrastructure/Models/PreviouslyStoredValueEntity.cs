/*
 * Readable value node with a StdCharName label and a single tag given by BaseTag, Tag and TagType,
 * plus a global-scope flag and identity and tree links.
 */
using RallaRex.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;

using Logix = AutomatedSolutions.Win.Comm.AB.Logix;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class PreviouslyStoredValueEntity : IUniqueItem, IReadableEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public new string Name { get; set; } = "Previously Stored Value";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        public string StdCharName { get; set; }
        /// <summary>
        /// BaseTag, Tag and TagType all lack initializers, so a new instance names no tag until
        /// they are set.
        /// </summary>
        public string BaseTag { get; set; }
        public string Tag { get; set; }
        public Logix.TagType TagType { get; set; }
        public bool GlobalScopeTag { get; set; }
    }
}
