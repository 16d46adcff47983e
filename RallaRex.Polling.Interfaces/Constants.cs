/*
 * Defines workflow name constants, each set with nameof so that its string always equals its own
 * identifier; for example, DeviceWorkflows holds "DeviceWorkflows". Renaming a constant therefore
 * also changes its value, and any text elsewhere that still uses the old name no longer matches.
 * Because these are const, each value is copied into referencing code at compile time, so a
 * changed value takes effect there only after those assemblies are rebuilt.
 */
namespace RallaRex.Polling.Interfaces
{
    public static class Constants
    {
        /// <summary>
        /// This is the only constant here without the ControlLogix prefix.
        /// </summary>
        public const string DeviceWorkflows = nameof(DeviceWorkflows);
        public const string ControlLogixWorkflows = nameof(ControlLogixWorkflows);
        public const string ControlLogixWriteDataWorkflows = nameof(ControlLogixWriteDataWorkflows);
        public const string ControlLogixNumericDataWorkflows = nameof(ControlLogixNumericDataWorkflows);
        public const string ControlLogixHighLowLimitDataWorkflows = nameof(ControlLogixHighLowLimitDataWorkflows);
        public const string ControlLogixTargetToleranceDataWorkflows = nameof(ControlLogixTargetToleranceDataWorkflows);
        public const string ControlLogixRundownDataWorkflows = nameof(ControlLogixRundownDataWorkflows);
        public const string ControlLogixPressDataWorkflows = nameof(ControlLogixPressDataWorkflows);
        public const string ControlLogixTextDataWorkflows = nameof(ControlLogixTextDataWorkflows);
        public const string ControlLogixCsvToSequentialCharWorkflows = nameof(ControlLogixCsvToSequentialCharWorkflows);
        public const string ControlLogixSecondaryDataWorkflows = nameof(ControlLogixSecondaryDataWorkflows);
        public const string ControlLogixDivorceSecondaryDataWorkflows = nameof(ControlLogixDivorceSecondaryDataWorkflows);
        public const string ControlLogixMarrySecondaryDataWorkflows = nameof(ControlLogixMarrySecondaryDataWorkflows);
        public const string ControlLogixGetBuildWorkflows = nameof(ControlLogixGetBuildWorkflows);
        public const string ControlLogixLabelPrintWorkflows = nameof(ControlLogixLabelPrintWorkflows);
        public const string ControlLogixGetLotWorkflows = nameof(ControlLogixGetLotWorkflows);
        public const string ControlLogixPartSelectionWorkflows = nameof(ControlLogixPartSelectionWorkflows);
        public const string ControlLogixExecuteSqlCommandWorkflows = nameof(ControlLogixExecuteSqlCommandWorkflows);
        public const string ControlLogixDefiningWorkflows = nameof(ControlLogixDefiningWorkflows);
        /// <summary>
        /// This name differs from ControlLogixHighLowLimitDataWorkflows only by the missing "Data"
        /// part, so the two are distinct strings. The TargetTolerance, Press and Rundown names form
        /// the same kind of pairs, which makes them easy to confuse.
        /// </summary>
        public const string ControlLogixHighLowLimitWorkflows = nameof(ControlLogixHighLowLimitWorkflows);
        public const string ControlLogixTargetToleranceLimitWorkflows = nameof(ControlLogixTargetToleranceLimitWorkflows);
        public const string ControlLogixPressLimitWorkflows = nameof(ControlLogixPressLimitWorkflows);
        public const string ControlLogixRundownLimitWorkflows = nameof(ControlLogixRundownLimitWorkflows);
        public const string ControlLogixSingleRundownLimitWorkflows = nameof(ControlLogixSingleRundownLimitWorkflows);
        public const string ControlLogixPreviouslyStoredWorkflows = nameof(ControlLogixPreviouslyStoredWorkflows);
        public const string ControlLogixLabelWorkflows = nameof(ControlLogixLabelWorkflows);
    }
}
