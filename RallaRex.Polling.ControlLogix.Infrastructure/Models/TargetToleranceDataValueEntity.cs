/*
 * Describes one characteristic checked against a target and a tolerance rather than high and low
 * limits. Otherwise it has the same accept/reject, cycle count and result tags as
 * HighLowLimitDataValueEntity, each name paired with a TagType property.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Interfaces;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class TargetToleranceDataValueEntity : IUniqueItem, IReadableEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "Target Tolerance Data Value";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }

        public string StdCharName { get; set; }
        public string BaseTag { get; set; }
        public bool GlobalScopeTag { get; set; }

        public string AcceptTag { get; set; } = "Accept";
        public TagType AcceptTagType { get; set; } = TagType.B;
        public string RejectTag { get; set; } = "Reject";
        public TagType RejectTagType { get; set; } = TagType.B;

        public string CycleCountTag { get; set; } = "CycleCount";
        public TagType CycleCountTagType { get; set; } = TagType.I2;

        /// <summary>
        /// The target and tolerance tags default to TagType.F4, the same as ResultTag.
        /// </summary>
        public string TargetTag { get; set; } = "Lim_Targ";
        public TagType TargetTagType { get; set; } = TagType.F4;
        public string ToleranceTag { get; set; } = "Lim_Tol";
        public TagType ToleranceTagType { get; set; } = TagType.F4;

        /// <summary>
        /// ResultTag defaults to "Res", the same default as the high/low limit entity.
        /// </summary>
        public string ResultTag { get; set; } = "Res";
        public TagType ResultTagType { get; set; } = TagType.F4;
    }
}
