/*
 * Configures a file workflow node in the IUniqueItem tree, carrying a Directory string and an
 * IExportableFile next to the usual identifier, name, parent, auto-start flag and child list.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    using System;
    using System.Collections.Generic;
    using RallaRex.Interfaces;

    public class ExportableFileEntity : IUniqueItem
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();

        public string Name { get; set; } = "File Workflow";

        public IUniqueItem Parent { get; set; }

        public bool AutoStart { get; set; } = true;

        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();

        public string Directory { get; set; }

        public IExportableFile File { get; set; }
    }
}
