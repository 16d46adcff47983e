/*
 * Configures a get-build exchange keyed by serial and part number. The trigger, area name, serial
 * and part number tags default under DS_GetBuild.O. The response status, returned serial and part
 * numbers and ok/not-ok flags default under DS_GetBuild.I. It takes identity and tree members from
 * GetBuildEntity and shares its trigger and response members with ContinuationBuildEntity.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    using AutomatedSolutions.Win.Comm.AB.Logix;
    using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;

    public class PrimaryContinuationBuildEntity : GetBuildEntity, ITriggerEntity, IResponseEntity
    {
        public override string Name { get; set; } = "Get Build (Primary Identifier)";

        public bool PushTransaction { get; set; } = true;

        public int Frequency { get; set; } = 250;

        public bool GlobalTriggerTag { get; set; } = false;

        public string TriggerBaseTag { get; set; } = @"DS_GetBuild.O";

        public string TriggerTag { get; set; } = @"Trigger";

        public TagType TriggerTagType { get; set; } = TagType.Bool;

        public string AreaNameTag { get; set; } = @"OP_Name";

        public TagType AreaNameTagType { get; set; } = TagType.Dint;

        public string SerialNumberTag { get; set; } = @"SNum";

        public TagType SerialNumberTagType { get; set; } = TagType.Dint;

        public string PartNumberTag { get; set; } = @"PNum";

        public TagType PartNumberTagType { get; set; } = TagType.Dint;

        public string ResponseBaseTag { get; set; } = @"DS_GetBuild.I";

        public string ResponseTag { get; set; } = @"ResStatus";

        public TagType ResponseTagType { get; set; } = TagType.DWord;

        public bool GlobalResponseTag { get; set; } = false;

        /// <summary>
        /// Uses the same default name as SerialNumberTag, as PartNumberResponseTag does with
        /// PartNumberTag; only the base tag defaults differ.
        /// </summary>
        public string SerialNumberResponseTag { get; set; } = @"SNum";

        public TagType SerialNumberResponseTagType { get; set; } = TagType.Dint;

        public string PartNumberResponseTag { get; set; } = @"PNum";

        public TagType PartNumberResponseTagType { get; set; } = TagType.Dint;

        /// <summary>
        /// Ok and Nok are two separate Bool tags rather than one status value.
        /// </summary>
        public string OkToBuildTag { get; set; } = @"Ok";

        public TagType OkToBuildTagType { get; set; } = TagType.Bool;

        public string NokToBuildTag { get; set; } = @"Nok";

        public TagType NokToBuildTagType { get; set; } = TagType.Bool;
    }
}
