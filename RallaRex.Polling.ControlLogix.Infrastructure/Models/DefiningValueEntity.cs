/*
 * Describes one readable value node: a StdCharName label, a tag location split into BaseTag and
 * Tag, its Logix data type and a global-scope flag, alongside identity and tree links.
 */
using RallaRex.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;

using Logix = AutomatedSolutions.Win.Comm.AB.Logix;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class DefiningValueEntity : IUniqueItem, IReadableEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public new string Name { get; set; } = "Defining Value";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        public string StdCharName { get; set; }
        public string BaseTag { get; set; } = "DS_GetBuild.I.Variables";
        /// <summary>
        /// Tag and TagType have no initializer, so Tag starts null and TagType starts at the enum's
        /// default value until set.
        /// </summary>
        public string Tag { get; set; }
        public Logix.TagType TagType { get; set; }
        public bool GlobalScopeTag { get; set; }
    }
}
