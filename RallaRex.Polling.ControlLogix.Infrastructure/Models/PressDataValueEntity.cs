/*
 * Describes one press characteristic read under BaseTag. It has three groups of tag names:
 * accept/reject status, program number and cycle count, and two measured quantities (force and
 * distance) that each have a high limit, a low limit and a result. Every tag name has its own
 * TagType property, so the two must be changed together.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Interfaces;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class PressDataValueEntity : IUniqueItem, IReadableEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "Press Data Value";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }

        public string StdCharName { get; set; }
        public string BaseTag { get; set; }
        public bool GlobalScopeTag { get; set; }

        /// <summary>
        /// Accept and Reject default to TagType.B, the same defaults the other multi-tag value
        /// entities use.
        /// </summary>
        public string AcceptTag { get; set; } = "Accept";
        public TagType AcceptTagType { get; set; } = TagType.B;
        public string RejectTag { get; set; } = "Reject";
        public TagType RejectTagType { get; set; } = TagType.B;

        /// <summary>
        /// ProgramNumberTag and CycleCountTag both default to TagType.I2.
        /// </summary>
        public string ProgramNumberTag { get; set; } = "Lim_PrgNum";
        public TagType ProgramNumberTagType { get; set; } = TagType.I2;
        public string CycleCountTag { get; set; } = "CycleCount";
        public TagType CycleCountTagType { get; set; } = TagType.I2;

        /// <summary>
        /// The force high limit, low limit and result form a triple, all defaulting to TagType.F4.
        /// </summary>
        public string ForceHighLimitTag { get; set; } = "Lim_Force_HL";
        public TagType ForceHighLimitTagType { get; set; } = TagType.F4;
        public string ForceLowLimitTag { get; set; } = "Lim_Force_LL";
        public TagType ForceLowLimitTagType { get; set; } = TagType.F4;
        public string ForceResultTag { get; set; } = "Res_Force";
        public TagType ForceResultTagType { get; set; } = TagType.F4;

        /// <summary>
        /// The distance triple mirrors the force triple, with the same F4 defaults and a "Dist"
        /// naming scheme.
        /// </summary>
        public string DistanceHighLimitTag { get; set; } = "Lim_Dist_HL";
        public TagType DistanceHighLimitTagType { get; set; } = TagType.F4;
        public string DistanceLowLimitTag { get; set; } = "Lim_Dist_LL";
        public TagType DistanceLowLimitTagType { get; set; } = TagType.F4;
        public string DistanceResultTag { get; set; } = "Res_Dist";
        public TagType DistanceResultTagType { get; set; } = TagType.F4;
    }
}
