/*
 * Holds the settings for a get-build exchange keyed by an identifier tag, and takes identity,
 * parent, auto-start and children from GetBuildEntity. Each tag name comes with a TagType property
 * that gives its data type. Trigger-side tags default under DS_GetBuild.O and response-side tags
 * under DS_GetBuild.I. Unlike PrimaryContinuationBuildEntity, it has no serial or part number
 * trigger tags. It names an identifier tag and a standard characteristic name instead.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    using AutomatedSolutions.Win.Comm.AB.Logix;
    using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;

    public class ContinuationBuildEntity : GetBuildEntity, ITriggerEntity, IResponseEntity
    {
        /// <summary>
        /// Overrides the abstract Name from GetBuildEntity to give this subclass its own default
        /// display name.
        /// </summary>
        public override string Name { get; set; } = "Get Build (Secondary Identifier)";

        public bool PushTransaction { get; set; } = true;

        /// <summary>
        /// Defaults to 250, the same value LabelPrintEntity and PrimaryContinuationBuildEntity use.
        /// </summary>
        public int Frequency { get; set; } = 250;

        public bool GlobalTriggerTag { get; set; } = false;

        public string TriggerBaseTag { get; set; } = @"DS_GetBuild.O";

        public string TriggerTag { get; set; } = @"Trigger";

        public TagType TriggerTagType { get; set; } = TagType.Bool;

        public string AreaNameTag { get; set; } = @"OP_Name";

        public TagType AreaNameTagType { get; set; } = TagType.Dint;

        public string IdentifierStdCharName { get; set; } = @"PALLET_ID";

        public string IdentifierTag { get; set; } = @"PalletNum";

        /// <summary>
        /// The identifier defaults to DWord, while the serial and part number response tags default
        /// to Dint.
        /// </summary>
        public TagType IdentifierTagType { get; set; } = TagType.DWord;

        public string ResponseBaseTag { get; set; } = @"DS_GetBuild.I";

        public string ResponseTag { get; set; } = @"ResStatus";

        public TagType ResponseTagType { get; set; } = TagType.DWord;

        public bool GlobalResponseTag { get; set; } = false;

        public string SerialNumberResponseTag { get; set; } = @"SNum";

        public TagType SerialNumberResponseTagType { get; set; } = TagType.Dint;

        public string PartNumberResponseTag { get; set; } = @"PNum";

        public TagType PartNumberResponseTagType { get; set; } = TagType.Dint;

        public string OkToBuildTag { get; set; } = @"Ok";

        public TagType OkToBuildTagType { get; set; } = TagType.Bool;

        public string NokToBuildTag { get; set; } = @"Nok";

        public TagType NokToBuildTagType { get; set; } = TagType.Bool;
    }
}
