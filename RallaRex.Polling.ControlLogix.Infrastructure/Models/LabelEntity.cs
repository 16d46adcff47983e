/*
 * Configures a label workflow node: the printer's IP address and port and the IPrintableLabel to
 * send, plus the IUniqueItem identity and tree members.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    using System;
    using System.Collections.Generic;
    using RallaRex.Interfaces;

    public class LabelEntity : IUniqueItem
    {
        public String Identifier { get; set; } = Guid.NewGuid().ToString();

        public String Name { get; set; } = "Label Value Workflow";

        public IUniqueItem Parent { get; set; }

        public bool AutoStart { get; set; } = true;

        public string PrinterIpAddress { get; set; }

        /// <summary>
        /// Defaults to 9100, the common raw TCP printing port.
        /// </summary>
        public Int32 PrinterPort { get; set; } = 9100;

        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();

        public IPrintableLabel Label { get; set; }
    }
}
