/*
 * Describes one limit-checked characteristic read from under BaseTag. Each tag name property is
 * paired with a TagType property, so a maintainer renaming or retyping a tag must change both
 * members of the pair. Defaults: Accept and Reject are TagType.B, CycleCount is TagType.I2, and
 * the two limits and the result are TagType.F4.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Interfaces;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class HighLowLimitDataValueEntity : IUniqueItem, IReadableEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "High Low Limit Data Value";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }

        public string StdCharName { get; set; }

        public string BaseTag { get; set; }
        public bool GlobalScopeTag { get; set; }

        /// <summary>
        /// The tag names are given without BaseTag. They default to fixed member names, and any of
        /// them can be overridden per instance.
        /// </summary>
        public string AcceptTag { get; set; } = "Accept";
        public TagType AcceptTagType { get; set; } = TagType.B;
        public string RejectTag { get; set; } = "Reject";
        public TagType RejectTagType { get; set; } = TagType.B;

        public string CycleCountTag { get; set; } = "CycleCount";
        public TagType CycleCountTagType { get; set; } = TagType.I2;

        /// <summary>
        /// High and low limits share one TagType.F4 default with ResultTag.
        /// </summary>
        public string HighLimitTag { get; set; } = "Lim_Max";
        public TagType HighLimitTagType { get; set; } = TagType.F4;
        public string LowLimitTag { get; set; } = "Lim_Min";
        public TagType LowLimitTagType { get; set; } = TagType.F4;

        /// <summary>
        /// ResultTag defaults to "Res", the same name TargetToleranceDataValueEntity uses.
        /// </summary>
        public string ResultTag { get; set; } = "Res";
        public TagType ResultTagType { get; set; } = TagType.F4;
    }
}
