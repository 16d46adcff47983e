/*
 * Holds the settings for one CSV-to-sequential-characteristic-value item, acting both as a node in
 * an IUniqueItem tree and as an IReadableEntity. A new instance has AutoStart on, an empty child
 * list and ASCII as its tag type. BaseTag, Tag and StdCharName stay null, and GlobalScopeTag stays
 * false, until set.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    using AutomatedSolutions.Win.Comm.AB.Logix;
    using Interfaces;
    using RallaRex.Interfaces;
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// Identifier defaults to a fresh GUID string, so separately built instances differ unless it
    /// is assigned.
    /// </summary>
    public class CsvToSequentialCharValueEntity : IUniqueItem, IReadableEntity
    {
        /// <inheritdoc/>
        public IUniqueItem Parent { get; set; }
        /// <inheritdoc/>
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        /// <inheritdoc/>
        public string Name { get; set; } = "CSV to Sequential Characteristic Value";
        /// <inheritdoc/>
        public bool AutoStart { get; set; } = true;
        /// <inheritdoc/>
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();

        /// <summary>
        /// Has no default, so it is null until the caller sets it.
        /// </summary>
        public string StdCharName { get; set; }

        /// <inheritdoc/>
        public string BaseTag { get; set; }
        /// <inheritdoc/>
        public string Tag { get; set; }
        /// <inheritdoc/>
        public bool GlobalScopeTag { get; set; }
        /// <inheritdoc/>
        public TagType TagType { get; set; } = TagType.ASCII;
    }
}
