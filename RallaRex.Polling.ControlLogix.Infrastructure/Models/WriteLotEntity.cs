/*
 * Configuration for a write-lot exchange, combining a tree-node identity with trigger and response
 * tag settings. A trigger tag, three data tags for area name, lot number and part number, and a
 * response tag each pair a tag name with a Logix tag type. Both base tags default to DS_WriteLot,
 * so by default trigger and response live under the same base tag.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    using AutomatedSolutions.Win.Comm.AB.Logix;
    using Interfaces;
    using RallaRex.Interfaces;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Unlike the other entities, Children has no initializer, so it is null until assigned.
    /// </summary>
    public class WriteLotEntity : IUniqueItem, ITriggerEntity, IResponseEntity
    {
        /// <inheritdoc/>
        public IUniqueItem Parent { get; set; }
        /// <inheritdoc/>
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        /// <inheritdoc/>
        public IList<IUniqueItem> Children { get; set; }
        /// <inheritdoc/>
        public string Name { get; set; } = "Write Lot";
        /// <inheritdoc/>
        public bool AutoStart { get; set; } = true;
        /// <inheritdoc/>
        public bool PushTransaction { get; set; } = true;

        /// <summary>
        /// The amount of time to wait after a write message before re-reading the lot information.
        /// </summary>
        public int Frequency { get; set; } = 250;

        /// <inheritdoc/>
        public bool GlobalTriggerTag { get; set; }
        /// <inheritdoc/>
        public string TriggerBaseTag { get; set; } = "DS_WriteLot";
        /// <summary>
        /// The trigger defaults to a SINT, a single signed byte in Logix.
        /// </summary>
        public string TriggerTag { get; set; } = "WriteTrigger";
        public TagType TriggerTagType { get; set; } = TagType.SINT;

        /// <summary>
        /// The area, lot and part tags all default to the ASCII type.
        /// </summary>
        public string AreaNameTag { get; set; } = "OP_Name";
        public TagType AreaNameTagType { get; set; } = TagType.ASCII;
        public string LotNumberTag { get; set; } = "SNum";
        public TagType LotNumberTagType { get; set; } = TagType.ASCII;
        public string PartNumberTag { get; set; } = "PNum";
        public TagType PartNumberTagType { get; set; } = TagType.ASCII;

        /// <inheritdoc/>
        public bool GlobalResponseTag { get; set; }
        /// <inheritdoc/>
        public string ResponseBaseTag { get; set; } = "DS_WriteLot";
        /// <summary>
        /// The response status defaults to a DINT, a 32-bit signed integer.
        /// </summary>
        public string ResponseTag { get; set; } = "ResStatus";
        public TagType ResponseTagType { get; set; } = TagType.DINT;
    }
}
