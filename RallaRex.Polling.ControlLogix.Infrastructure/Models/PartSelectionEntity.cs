/*
 * Part-selection exchange settings: a Bool Trigger and a String SelectFilter under
 * DS_PartSelect.O, and an Integer StatusRes response under DS_PartSelect.I, with push and
 * frequency settings plus identity and tree links.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using RallaRex.Interfaces;
using System;
using System.Collections.Generic;

using Logix = AutomatedSolutions.Win.Comm.AB.Logix;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class PartSelectionEntity : IUniqueItem, ITriggerEntity, IResponseEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public new string Name { get; set; } = "Part Selection";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        public bool GlobalTriggerTag { get; set; }
        public bool GlobalResponseTag { get; set; }
        public bool PushTransaction { get; set; } = true;
        public int Frequency { get; set; } = 250;
        public string TriggerBaseTag { get; set; } = "DS_PartSelect.O";
        public string TriggerTag { get; set; } = "Trigger";
        public Logix.TagType TriggerTagType { get; set; } = Logix.TagType.Bool;
        /// <summary>
        /// The only trigger-side data field besides the trigger bit itself, typed as a String.
        /// </summary>
        public string FilterTag { get; set; } = "SelectFilter";
        public Logix.TagType FilterTagType { get; set; } = Logix.TagType.String;
        public string ResponseBaseTag { get; set; } = "DS_PartSelect.I";
        public string ResponseTag { get; set; } = "StatusRes";
        /// <summary>
        /// The status response defaults to Integer here, whereas the build and lot entities default
        /// their response status to Short.
        /// </summary>
        public Logix.TagType ResponseTagType { get; set; } = Logix.TagType.Integer;
    }
}
