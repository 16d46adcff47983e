/*
 * Tag settings for a rundown limit value in array form: an Integer program number and maximum
 * cycle count, Float torque and angle high and low limits, and MaxNumberOfRundowns, the one field
 * absent from the single-rundown value entity.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using RallaRex.Interfaces;
using System;
using System.Collections.Generic;
using Logix = AutomatedSolutions.Win.Comm.AB.Logix;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class RundownLimitValueEntity : IUniqueItem, IReadableEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public new string Name { get; set; } = "Rundown Limit Value (Array)";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        public string StdCharName { get; set; }
        /// <summary>
        /// BaseTag has no default and starts null, as does StdCharName.
        /// </summary>
        public string BaseTag { get; set; }
        public bool GlobalScopeTag { get; set; }
        /// <summary>
        /// Being a byte, the count ranges from 0 to 255 and defaults to 0; assigning 256 needs an
        /// explicit cast, which wraps to 0 in an unchecked context.
        /// </summary>
        public byte MaxNumberOfRundowns { get; set; }
        public string ProgramNumberTag { get; set; } = "PrgNum";
        public Logix.TagType ProgramNumberTagType { get; set; } = Logix.TagType.Integer;
        public string MaxCyclesTag { get; set; } = "MaxCyc";
        public Logix.TagType MaxCyclesTagType { get; set; } = Logix.TagType.Integer;
        public string TrqHighLimitTag { get; set; } = "Torque_HL";
        public Logix.TagType TrqHighLimitTagType { get; set; } = Logix.TagType.Float; 
        public string TrqLowLimitTag { get; set; } = "Torque_LL";
        public Logix.TagType TrqLowLimitTagType { get; set; } = Logix.TagType.Float;
        public string AngHighLimitTag { get; set; } = "Angle_HL";
        public Logix.TagType AngHighLimitTagType { get; set; } = Logix.TagType.Float;
        public string AngLowLimitTag { get; set; } = "Angle_LL";
        public Logix.TagType AngLowLimitTagType { get; set; } = Logix.TagType.Float;
    }
}
