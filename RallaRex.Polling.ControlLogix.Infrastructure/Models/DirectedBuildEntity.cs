/*
 * Extends GetBuildEntity with trigger and response tag settings: trigger-side names under
 * DS_GetBuild.O (trigger bit, area name, serial and part number) and response-side names under
 * DS_GetBuild.I (status, serial and part number, OK and NOK bits), each paired with its Logix data
 * type.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;

using Logix = AutomatedSolutions.Win.Comm.AB.Logix;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class DirectedBuildEntity : GetBuildEntity, ITriggerEntity, IResponseEntity
    {
        public bool GlobalTriggerTag { get; set; }
        public bool GlobalResponseTag { get; set; }
        /// <summary>
        /// Overrides the Name declared in GetBuildEntity, which must therefore be virtual or
        /// abstract there; reading Name through either type yields this default.
        /// </summary>
        public override string Name { get; set; } = "Directed Build";
        public bool PushTransaction { get; set; } = true;
        public int Frequency { get; set; } = 250;
        public string TriggerBaseTag { get; set; } = "DS_GetBuild.O";
        public string TriggerTag { get; set; } = "Trigger";
        public Logix.TagType TriggerTagType { get; set; } = Logix.TagType.Bool;
        public string AreaNameTag { get; set; } = "OP_Name";
        public Logix.TagType AreaNameTagType { get; set; } = Logix.TagType.String;
        public string SerialNumberTag { get; set; } = "SNum";
        public Logix.TagType SerialNumberTagType { get; set; } = Logix.TagType.String;
        public string PartNumberTag { get; set; } = "PNum";
        public Logix.TagType PartNumberTagType { get; set; } = Logix.TagType.String;
        public string ResponseBaseTag { get; set; } = "DS_GetBuild.I";
        public string ResponseTag { get; set; } = "ResStatus";
        /// <summary>
        /// The response status defaults to a Short tag, while the trigger, OK and NOK flags default
        /// to Bool.
        /// </summary>
        public Logix.TagType ResponseTagType { get; set; } = Logix.TagType.Short;
        /// <summary>
        /// Defaults to SNum, the same text as SerialNumberTag, and PNum is likewise shared by both
        /// part number tags; these are independent properties, so changing one default leaves the
        /// other as it is.
        /// </summary>
        public string SerialNumberResponseTag { get; set; } = "SNum";
        public Logix.TagType SerialNumberResponseTagType { get; set; } = Logix.TagType.String;
        public string PartNumberResponseTag { get; set; } = "PNum";
        public Logix.TagType PartNumberResponseTagType { get; set; } = Logix.TagType.String;
        public string OkToBuildTag { get; set; } = "Ok";
        public Logix.TagType OkToBuildTagType { get; set; } = Logix.TagType.Bool;
        public string NokToBuildTag { get; set; } = "Nok";
        public Logix.TagType NokToBuildTagType { get; set; } = Logix.TagType.Bool;
    }
}
