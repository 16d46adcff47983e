/*
 * Configures a read of one part selection entry from the PLC. BaseTag defaults to a list tag, and
 * ArrayIndex chooses the entry. Four member tags name the part number, customer part number,
 * revision and description, each with its TagType.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Models {
    using System;
    using System.Collections.Generic;
    using AutomatedSolutions.Win.Comm.AB.Logix;
    using RallaRex.Interfaces;
    using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;

    public class PartSelectionValueEntity : IUniqueItem, IReadableEntity {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();

        public string Name { get; set; } = "Part Selection Value";

        public IUniqueItem Parent { get; set; }

        public bool AutoStart { get; set; } = true;

        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();

        /// <summary>
        /// A byte, so the index ranges from 0 to 255; without an initializer it starts at 0.
        /// </summary>
        public byte ArrayIndex { get; set; }

        public bool GlobalScopeTag { get; set; }

        public string BaseTag { get; set; } = @"DS_PartSelect.I.List";

        public String PartNumberTag { get; set; } = @"PNum";

        public TagType PartNumberTagType { get; set; } = TagType.Dint;

        public String CustomerPartNumberTag { get; set; } = @"CustPNum";

        public TagType CustomerPartNumberTagType { get; set; } = TagType.Dint;

        public String RevisionTag { get; set; } = @"RevLevel";

        public TagType RevisionTagType { get; set; } = TagType.Dint;

        public String PartDescriptionTag { get; set; } = @"PartDescr";

        /// <summary>
        /// All four member tag types default to Dint, the description included.
        /// </summary>
        public TagType PartDescriptionTagType { get; set; } = TagType.Dint;
    }
}
