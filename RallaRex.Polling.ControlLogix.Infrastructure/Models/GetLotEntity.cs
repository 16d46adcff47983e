/*
 * Configuration for a Get Lot exchange: trigger-side tag names under DS_GetLot.O (trigger bit,
 * area name, part number) and response-side names under DS_GetLot.I (status, current part number
 * and description, OK and NOK bits), each with its Logix data type, plus identity and tree links.
 */
using RallaRex.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;

using Logix = AutomatedSolutions.Win.Comm.AB.Logix;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class GetLotEntity : IUniqueItem, ITriggerEntity, IResponseEntity
    {
        /// <summary>
        /// Every new instance generates a fresh GUID string; the public setter lets a saved
        /// identifier replace it.
        /// </summary>
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public new string Name { get; set; } = "Get Lot";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        public bool GlobalTriggerTag { get; set; }
        public bool GlobalResponseTag { get; set; }
        public bool PushTransaction { get; set; } = true;
        /// <summary>
        /// Defaults to 250, as in the other entities here that carry a Frequency; this class does
        /// not fix a unit for it.
        /// </summary>
        public int Frequency { get; set; } = 250;
        public string TriggerBaseTag { get; set; } = "DS_GetLot.O";
        public string TriggerTag { get; set; } = "Trigger";
        public Logix.TagType TriggerTagType { get; set; } = Logix.TagType.Bool;
        public string AreaNameTag { get; set; } = "OP_Name";
        public Logix.TagType AreaNameTagType { get; set; } = Logix.TagType.String;
        public string PartNumberTag { get; set; } = "PNum"; 
        public Logix.TagType PartNumberTagType { get; set; } = Logix.TagType.String;
        public string ResponseBaseTag { get; set; } = "DS_GetLot.I";
        public string ResponseTag { get; set; } = "ResStatus";
        public Logix.TagType ResponseTagType { get; set; } = Logix.TagType.Short;
        /// <summary>
        /// Defaults to PNum, the same text as PartNumberTag; the two are independent properties, so
        /// editing one leaves the other unchanged.
        /// </summary>
        public string CurrentPartNumberTag { get; set; } = "PNum";
        public Logix.TagType CurrentPartNumberTagType { get; set; } = Logix.TagType.String;
        public string CurrentPartDescTag { get; set; } = "Description";
        public Logix.TagType CurrentPartDescTagType { get; set; } = Logix.TagType.String;
        public string OkToBuildTag { get; set; } = "Ok";
        public Logix.TagType OkToBuildTagType { get; set; } = Logix.TagType.Bool;
        public string NokToBuildTag { get; set; } = "Nok";
        public Logix.TagType NokToBuildTagType { get; set; } = Logix.TagType.Bool;
    }
}
