/*
 * Tag settings for one target-plus-tolerance limit value: Float Targ and Tol tags and an Integer
 * MaxCyc tag under a BaseTag, labelled by StdCharName, with a global-scope flag and identity and
 * tree links.
 */
using RallaRex.Interfaces;

using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;

using Logix = AutomatedSolutions.Win.Comm.AB.Logix;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class TargetToleranceLimitValueEntity : IUniqueItem, IReadableEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public new string Name { get; set; } = "Target ± Tolerance Limit Value";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        public string StdCharName { get; set; }
        public bool GlobalScopeTag { get; set; }
        /// <summary>
        /// BaseTag has no default, so it is null on a new instance.
        /// </summary>
        public string BaseTag { get; set; }
        /// <summary>
        /// Target and tolerance are held as two separate Float tags rather than as a high and low
        /// limit pair.
        /// </summary>
        public string TargetLimitTag { get; set; } = "Targ";
        public Logix.TagType TargetLimitTagType { get; set; } = Logix.TagType.Float;
        public string ToleranceLimitTag { get; set; } = "Tol";
        public Logix.TagType ToleranceLimitTagType { get; set; } = Logix.TagType.Float;
        public string MaxCyclesTag { get; set; } = "MaxCyc";
        public Logix.TagType MaxCyclesTagType { get; set; } = Logix.TagType.Integer;
    }
}
