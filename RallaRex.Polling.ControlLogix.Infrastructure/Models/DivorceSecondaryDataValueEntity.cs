/*
 * Two leaf settings types with identical members. Each describes one value to read: StdCharName, a
 * BaseTag, a Tag name with its TagType from the AutomatedSolutions Logix library, and a
 * GlobalScopeTag flag. Only Name differs between the two types, so a change to one usually belongs
 * in both.
 */
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class DivorceSecondaryDataValueEntity : IUniqueItem, IReadableEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "Divorce Secondary Data Value";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        /// <summary>
        /// No default, so this, BaseTag and Tag stay null until configured.
        /// </summary>
        public string StdCharName { get; set; }
        public string BaseTag { get; set; }
        public bool GlobalScopeTag { get; set; }
        public string Tag { get; set; }
        /// <summary>
        /// No initializer, so this holds the enum's default value unless set explicitly.
        /// NumericDataValueEntity instead sets its own default.
        /// </summary>
        public TagType TagType { get; set; }
    }

    public class SecondaryDataValueEntity : IUniqueItem, IReadableEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "Secondary Data Value";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        public string StdCharName { get; set; }
        public string BaseTag { get; set; }
        public bool GlobalScopeTag { get; set; }
        public string Tag { get; set; }
        public TagType TagType { get; set; }
    }
}
