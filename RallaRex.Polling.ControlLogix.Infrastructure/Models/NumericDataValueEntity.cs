/*
 * Leaf settings for one numeric value read from a single Tag under BaseTag, with StdCharName
 * naming the characteristic.
 */
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class NumericDataValueEntity : IUniqueItem, IReadableEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "Numeric Data Value";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        public string StdCharName { get; set; }
        public bool GlobalScopeTag { get; set; }
        public string BaseTag { get; set; }
        public string Tag { get; set; }
        /// <summary>
        /// Unlike the other single-tag value entities, this one defaults to TagType.F4 rather than
        /// the enum's default value.
        /// </summary>
        public TagType TagType { get; set; } = TagType.F4;
    }
}
