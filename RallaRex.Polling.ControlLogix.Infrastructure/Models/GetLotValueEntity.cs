/*
 * Configures a lot value read from the PLC: a base tag, an array index and two member tags, each
 * paired with its TagType. ArrayIndex and GlobalScopeTag have no initializer, so they start at 0
 * and false.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    using System;
    using System.Collections.Generic;
    using AutomatedSolutions.Win.Comm.AB.Logix;
    using RallaRex.Interfaces;
    using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;

    public class GetLotValueEntity : IUniqueItem, IReadableEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();

        public string Name { get; set; } = "Get Lot Value";

        public IUniqueItem Parent { get; set; }

        public bool AutoStart { get; set; } = true;

        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();

        public byte ArrayIndex { get; set; }

        public bool GlobalScopeTag { get; set; }

        public String BaseTag { get; set; } = @"StaLot";

        public String PartNumberTag { get; set; } = @"PNum";

        public TagType PartNumberTagType { get; set; } = TagType.Dint;

        public String PartDescTag { get; set; } = @"Description";

        /// <summary>
        /// The description tag defaults to Dint, the same type as the part number tag.
        /// </summary>
        public TagType PartDescTagType { get; set; } = TagType.Dint;
    }
}
