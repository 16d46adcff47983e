/*
 * Configures a force-status workflow node in the IUniqueItem tree. It carries a ForceStatusEnum
 * value beside a GUID identifier, name, parent, auto-start flag and child list.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    using System;
    using System.Collections.Generic;
    using RallaRex.Interfaces;

    public class ForceStatusEntity : IUniqueItem
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();

        public string Name { get; set; } = "Force Status Workflow";

        public IUniqueItem Parent { get; set; }

        public bool AutoStart { get; set; } = true;

        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();

        /// <summary>
        /// Keeps the enum's default value unless it is set.
        /// </summary>
        public ForceStatusEnum ForceStatus { get; set; }
    }
}
