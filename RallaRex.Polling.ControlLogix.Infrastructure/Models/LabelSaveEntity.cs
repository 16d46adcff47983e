/*
 * Configures a label save workflow node: the image format, a delay and the relative path for the
 * saved label image.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    using System;
    using System.Collections.Generic;
    using RallaRex.Interfaces;
    using RallaRex.Interfaces.Enums;

    public class LabelSaveEntity : IUniqueItem
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();

        public string Name { get; set; } = "Label Save Workflow";

        public IUniqueItem Parent { get; set; }

        public bool AutoStart { get; set; } = true;

        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();

        public ImageExtensionEnum ImageExt { get; set; } = ImageExtensionEnum.Png;

        /// <summary>
        /// Int16, so it holds at most 32767; the default is 1500.
        /// </summary>
        public Int16 ImageDelay { get; set; } = 1500;

        /// <summary>
        /// A relative path with no leading slash, so it resolves against whatever base directory
        /// the reader uses.
        /// </summary>
        public String ImagePath { get; set; } = @"printer/label.png";
    }
}
