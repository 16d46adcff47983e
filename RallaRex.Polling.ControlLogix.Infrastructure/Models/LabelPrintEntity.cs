/*
 * Configures a triggered label-print exchange with the PLC. The trigger, area name, serial number
 * and part number tags default under TriggerBaseTag. A status tag sits under ResponseBaseTag. It
 * implements ITriggerEntity and IResponseEntity beside IUniqueItem, and every tag name is paired
 * with a TagType.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    using System;
    using System.Collections.Generic;
    using AutomatedSolutions.Win.Comm.AB.Logix;
    using RallaRex.Interfaces;
    using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;

    public class LabelPrintEntity : IUniqueItem, ITriggerEntity, IResponseEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();

        public string Name { get; set; } = "Label Print";

        public IUniqueItem Parent { get; set; }

        public bool AutoStart { get; set; } = true;

        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();

        public bool PushTransaction { get; set; } = true;

        /// <summary>
        /// Defaults to 250, matching the two get-build entities.
        /// </summary>
        public int Frequency { get; set; } = 250;

        public string TriggerBaseTag { get; set; } = @"DS_Process.O";

        public string TriggerTag { get; set; } = @"Trigger";

        public TagType TriggerTagType { get; set; } = TagType.Bool;

        /// <summary>
        /// Both the trigger and response global flags default to false, as they do in the other
        /// triggered entities.
        /// </summary>
        public bool GlobalTriggerTag { get; set; } = false;

        public string AreaNameTag { get; set; } = @"OP_Name";

        public TagType AreaNameTagType { get; set; } = TagType.Dint;

        public string SerialNumberTag { get; set; } = @"SNum";

        public TagType SerialNumberTagType { get; set; } = TagType.Dint;

        public string PartNumberTag { get; set; } = @"PNum";

        public TagType PartNumberTagType { get; set; } = TagType.Dint;

        public string ResponseBaseTag { get; set; } = @"DS_Process.I";

        public string ResponseTag { get; set; } = @"ResStatus";

        /// <summary>
        /// The status tag defaults to DWord, while the serial and part number tags default to Dint.
        /// </summary>
        public TagType ResponseTagType { get; set; } = TagType.DWord;

        public bool GlobalResponseTag { get; set; } = false;
    }
}
