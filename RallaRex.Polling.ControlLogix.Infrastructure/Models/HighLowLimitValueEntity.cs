/*
 * Tag settings for one high/low limit value: Max and Min as Float tags and MaxCyc as an Integer
 * tag, grouped under a BaseTag and labelled by StdCharName.
 */
using RallaRex.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;

using Logix = AutomatedSolutions.Win.Comm.AB.Logix;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class HighLowLimitValueEntity : IUniqueItem, IReadableEntity
    {
        /// <summary>
        /// Each instance gets its own GUID string and its own empty Children list, so two instances
        /// share a child collection only if one is assigned.
        /// </summary>
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public new string Name { get; set; } = "High / Low Limit Value";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        public string StdCharName { get; set; }
        public bool GlobalScopeTag { get; set; }
        /// <summary>
        /// BaseTag has no default and is null until configured, unlike the member tag names below.
        /// </summary>
        public string BaseTag { get; set; }
        public string HighLimitTag { get; set; } = "Max";
        public Logix.TagType HighLimitTagType { get; set; } = Logix.TagType.Float;
        public string LowLimitTag { get; set; } = "Min";
        public Logix.TagType LowLimitTagType { get; set; } = Logix.TagType.Float;
        public string MaxCyclesTag { get; set; } = "MaxCyc";
        public Logix.TagType MaxCyclesTagType { get; set; } = Logix.TagType.Integer;
    }
}
