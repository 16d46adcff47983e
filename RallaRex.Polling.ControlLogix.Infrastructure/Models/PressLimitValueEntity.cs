/*
 * Tag settings for one press limit value under a BaseTag: an Integer program number and maximum
 * cycle count, plus Float high and low limits for distance and for force, each name paired with
 * its Logix type.
 */
using RallaRex.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;

using Logix = AutomatedSolutions.Win.Comm.AB.Logix;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class PressLimitValueEntity : IUniqueItem, IReadableEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public new string Name { get; set; } = "Press Limit Value";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        public string StdCharName { get; set; }
        /// <summary>
        /// BaseTag starts null and GlobalScopeTag false; only the member tag names below carry
        /// defaults.
        /// </summary>
        public string BaseTag { get; set; }
        public bool GlobalScopeTag { get; set; }
        public string ProgramNumberTag { get; set; } = "PrgNum";
        public Logix.TagType ProgramNumberTagType { get; set; } = Logix.TagType.Integer;
        public string MaxCyclesTag { get; set; } = "MaxCyc";
        public Logix.TagType MaxCyclesTagType { get; set; } = Logix.TagType.Integer;
        /// <summary>
        /// Distance and force limits share one naming pattern, quantity, underscore, then HL for
        /// high or LL for low, for example Dist_HL and Force_LL.
        /// </summary>
        public string DistHighLimitTag { get; set; } = "Dist_HL";
        public Logix.TagType DistHighLimitTagType { get; set; } = Logix.TagType.Float;
        public string DistLowLimitTag { get; set; } = "Dist_LL";
        public Logix.TagType DistLowLimitTagType { get; set; } = Logix.TagType.Float;
        public string ForceHighLimitTag { get; set; } = "Force_HL";
        public Logix.TagType ForceHighLimitTagType { get; set; } = Logix.TagType.Float;
        public string ForceLowLimitTag { get; set; } = "Force_LL";
        public Logix.TagType ForceLowLimitTagType { get; set; } = Logix.TagType.Float;
    }
}
