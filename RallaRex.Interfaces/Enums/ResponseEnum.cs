/*
 * Numeric response codes: success is 1, negative values mark unknown or reset states, and errors
 * sit in separate numbered ranges by kind.
 */
namespace RallaRex.Interfaces.Enums
{
	public enum ResponseEnum
	{
		Unknown = -2,
		Reset = -1,

		/// <summary>
		/// No member has the value 0, so a default-initialized ResponseEnum matches none of the
		/// named values.
		/// </summary>
		Success = 1,

		// Response Errors

		ErrorWorkflowInput = 350,
		/// <summary>
		/// Values 350 through 363 run consecutively, covering input, trigger, I/O and
		/// identifier-validation errors.
		/// </summary>
		ErrorWorkflowTrigger = 351,
		ErrorReadingPlc = 352,
		ErrorWritingPlc = 353,
		ErrorReadingDatabase = 354,
		ErrorWritingDatabase = 355,
		ErrorRemoteCommunications = 356,
		ErrorForeignCharactersExist = 357,
		ErrorReadingFileSystem = 358,
		ErrorWritingFileSystem = 359,
		ErrorAreaNameIsMissingOrInvalid = 360,
		ErrorSerialNumberIsMissingOrInvalid = 361,
		ErrorPartNumberIsMissingOrInvalid = 362,
		ErrorSecondaryIdIsMissingOrInvalid = 363,

		// FIS Sequence Errors
		ErrorEmptySecondary = 370,
		/// <summary>
		/// Sequence errors continue consecutively up to 377; the scrap code sits apart at 390.
		/// </summary>
		ErrorRoutingBypassedForAreaPart = 371,
		ErrorSerialNumberAlreadyCompletedOperation = 372,
		ErrorSerialNumberRejectedAtPreviousOperation = 373,
		ErrorSerialNumberDidNotCompletePreviousOperation = 374,
		ErrorSerialNumberExceededMaxRetriesAtOperation = 375,
		ErrorSerialNumberPreviousOperationCureTime = 376,
		ErrorSerialNumberHasNotExceededOperationCooldownTime = 377,

		// Scrap
		ErrorSerialNumberScrapped = 390

	}
}
