/*
 * Settings for the write-data node. It acts as both a trigger entity and a response entity. The
 * trigger tag, the area, serial and part number tags, and the overall-status tags sit under
 * TriggerBaseTag; the response tag sits under ResponseBaseTag. Each tag name is paired with a
 * TagType property, and the two Global flags apply separately to the trigger side and the response
 * side.
 */
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Interfaces;

using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class WriteDataEntity : IUniqueItem, ITriggerEntity, IResponseEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "Write Data";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        /// <summary>
        /// Defaults to true, unlike the boolean flags on the other entities, which are all false
        /// unless set.
        /// </summary>
        public bool PushTransaction { get; set; } = true;
        /// <summary>
        /// Defaults to 250. No unit is set here.
        /// </summary>
        public int Frequency { get; set; } = 250;
        /// <summary>
        /// The trigger base tag "DS_Process.O" is also the default BaseTag for the
        /// update-rework-strategy entity.
        /// </summary>
        public string TriggerBaseTag { get; set; } = "DS_Process.O";
        public string TriggerTag { get; set; } = "OverallStatus.Done";
        public TagType TriggerTagType { get; set; } = TagType.B;

        public string AreaNameTag { get; set; } = "OP_Name";
        public TagType AreaNameTagType { get; set; } = TagType.TCPStr;
        public string SerialNumberTag { get; set; } = "SNum";
        public TagType SerialNumberTagType { get; set; } = TagType.TCPStr;
        public string PartNumberTag { get; set; } = "PNum";
        public TagType PartNumberTagType { get; set; } = TagType.TCPStr;

        /// <summary>
        /// The accept, reject and reject-code names all begin with "OverallStatus.", the same
        /// prefix as TriggerTag.
        /// </summary>
        public string AcceptTag { get; set; } = "OverallStatus.Acc";
        public TagType AcceptTagType { get; set; } = TagType.B;
        public string RejectTag { get; set; } = "OverallStatus.Rej";
        public TagType RejectTagType { get; set; } = TagType.B;
        public string RejectCodeTag { get; set; } = "OverallStatus.RejCode";
        public TagType RejectCodeTagType { get; set; } = TagType.TCPStr;
        /// <summary>
        /// The response side has its own base tag, "DS_Process.I", separate from the trigger base.
        /// </summary>
        public string ResponseBaseTag { get; set; } = "DS_Process.I";
        public string ResponseTag { get; set; } = "ResStatus";
        public TagType ResponseTagType { get; set; } = TagType.I4;
        /// <summary>
        /// No initializer, so this holds the enum's default value until configured.
        /// </summary>
        public WriteDataStatusValidationEnum StatusValidation { get; set; }
        /// <summary>
        /// GlobalTriggerTag and GlobalResponseTag are independent, so one side can be global while
        /// the other is not. Both default to false.
        /// </summary>
        public bool GlobalTriggerTag { get; set; }
        public bool GlobalResponseTag { get; set; }
    }
}
