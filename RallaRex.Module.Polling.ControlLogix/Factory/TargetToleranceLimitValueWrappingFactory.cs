/*
 * Builds a TargetToleranceLimitValueViewModel for each TargetToleranceLimitValueEntity and gives
 * it the copy-paste service, the polling view service, a numeric save access and a save access for
 * TargetToleranceLimitMinimal records. It is registered under
 * "ControlLogixTargetToleranceLimitWorkflows", which is the key
 * TargetToleranceLimitWrappingFactory passes to its resolver. Its empty ParentToo means it has no
 * child factories.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.Interfaces.Model.Process;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using System.Collections.Generic;

namespace RallaRex.Module.Polling.ControlLogix.Factory
{
    public class TargetToleranceLimitValueWrappingFactory : BaseViewWrappingFactory<TargetToleranceLimitValueEntity, ViewModels.TargetToleranceLimitValueViewModel>
    {
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly ISimpleSaveDataAccess<NumericStdChar> _dataAccess;
        /// <summary>
        /// The second access is typed to TargetToleranceLimitMinimal, while _dataAccess carries the
        /// NumericStdChar access.
        /// </summary>
        private readonly ISimpleSaveDataAccess<TargetToleranceLimitMinimal> _targetToleranceDataAccess;

        public TargetToleranceLimitValueWrappingFactory(ICopyPasteService copyPasteService,
                                                        IPollingViewService workflowService,
                                                        ISimpleSaveDataAccess<NumericStdChar> dataAccess,
                                                        ISimpleSaveDataAccess<TargetToleranceLimitMinimal> targetToleranceDataAccess)
        {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _dataAccess = dataAccess;
            _targetToleranceDataAccess = targetToleranceDataAccess;
        }

        /// <summary>
        /// The name contains a non-ASCII plus-minus sign, so the file's encoding must keep it
        /// intact.
        /// </summary>
        public override string Name => "Target ± Tolerance Limit Value";
        public override IEnumerable<string> ChildOf => new[] { "ControlLogixTargetToleranceLimitWorkflows" };
        public override IEnumerable<string> ParentToo => new string[] { };
        protected override ViewModels.TargetToleranceLimitValueViewModel CreateWrapper(TargetToleranceLimitValueEntity obj, bool generateNewIdentifier)
        {
            // Only the entity and the identifier flag change between calls; the two data accesses
            // and two services are the same instances each time.
            return new ViewModels.TargetToleranceLimitValueViewModel(_copyPasteService, _workflowService, _dataAccess, _targetToleranceDataAccess, obj, generateNewIdentifier);
        }
    }
}
