/*
 * Leaf settings for one value in the marry workflow: StdCharName, BaseTag, GlobalScopeTag, and a
 * single Tag with its TagType.
 */
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using RallaRex.Polling.Interfaces;
using System;
using System.Collections.Generic;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class MarrySecondaryDataValueEntity : IUniqueItem, IReadableEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "Marry Secondary Data Value";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        public string StdCharName { get; set; }
        public string BaseTag { get; set; }
        public bool GlobalScopeTag { get; set; }
        public string Tag { get; set; }
        /// <summary>
        /// No initializer, so this is the enum's default value until configured.
        /// </summary>
        public TagType TagType { get; set; }
    }
}
