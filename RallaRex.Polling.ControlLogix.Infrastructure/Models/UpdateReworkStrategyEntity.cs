/*
 * Workflow node that also carries one readable tag: the ReworkStrategy tag under "DS_Process.O",
 * typed TagType.I4. An ExecuteOnAcceptOverallStatus flag is false unless set.
 */
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class UpdateReworkStrategyEntity : IUniqueItem, IReadableEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "Update Rework Strategy Workflow";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        /// <summary>
        /// This is the only BaseTag default among these entities. It matches WriteDataEntity's
        /// TriggerBaseTag default.
        /// </summary>
        public string BaseTag { get; set; } = "DS_Process.O";
        public bool GlobalScopeTag { get; set; }
        public string Tag { get; set; } = "ReworkStrategy";
        public TagType TagType { get; set; } = TagType.I4;
        /// <summary>
        /// No initializer, so this defaults to false.
        /// </summary>
        public bool ExecuteOnAcceptOverallStatus { get; set; }
    }
}
