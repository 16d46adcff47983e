/*
 * Workflow node that, unlike the other workflow nodes here, also implements IReadableEntity and
 * carries its own Bool Repairable tag under an optional BaseTag with a global-scope flag.
 */
using RallaRex.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;

using Logix = AutomatedSolutions.Win.Comm.AB.Logix;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class RepairLimitEntity : IUniqueItem, IReadableEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public new string Name { get; set; } = "Repair Limit Workflow";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        public string RepairableTag { get; set; } = "Repairable";
        public Logix.TagType RepairableTagType { get; set; } =  Logix.TagType.Bool;
        public bool ExecuteOnNokToBuild { get; set; }
        /// <summary>
        /// GlobalScopeTag defaults to false and BaseTag to null; this class declares no StdCharName
        /// property.
        /// </summary>
        public bool GlobalScopeTag { get; set; }
        public string BaseTag { get; set; }
    }
}
