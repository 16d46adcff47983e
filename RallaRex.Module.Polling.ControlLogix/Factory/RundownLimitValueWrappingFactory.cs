/*
 * Builds a RundownLimitValueViewModel for each RundownLimitValueEntity and gives it the copy-paste
 * service, the polling view service, a numeric save access and a save access for
 * RundownLimitMinimal records. Its ChildOf key "ControlLogixRundownLimitWorkflows" is the key
 * RundownLimitWrappingFactory resolves. Its ParentToo is empty, so it offers no further children.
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
    public class RundownLimitValueWrappingFactory : BaseViewWrappingFactory<RundownLimitValueEntity, ViewModels.RundownLimitValueViewModel>
    {
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        /// <summary>
        /// The generic name _dataAccess holds the NumericStdChar access, and _rundownDataAccess
        /// holds the RundownLimitMinimal one.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _dataAccess;
        private readonly ISimpleSaveDataAccess<RundownLimitMinimal> _rundownDataAccess;

        public RundownLimitValueWrappingFactory(ICopyPasteService copyPasteService,
                                                IPollingViewService workflowService,
                                                ISimpleSaveDataAccess<NumericStdChar> dataAccess,
                                                ISimpleSaveDataAccess<RundownLimitMinimal> rundownDataAccess)
        {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _dataAccess = dataAccess;
            _rundownDataAccess = rundownDataAccess;
        }

        /// <summary>
        /// The "(Array)" suffix separates this name from SingleRundownLimitValueWrappingFactory,
        /// which takes the same two data access types.
        /// </summary>
        public override string Name => "Rundown Limit Value (Array)";
        public override IEnumerable<string> ChildOf => new[] { "ControlLogixRundownLimitWorkflows" };
        public override IEnumerable<string> ParentToo => new string[] { };
        protected override ViewModels.RundownLimitValueViewModel CreateWrapper(RundownLimitValueEntity obj, bool generateNewIdentifier)
        {
            // Every wrapper receives the same service instances; only the entity and the
            // identifier flag vary.
            return new ViewModels.RundownLimitValueViewModel(_copyPasteService, _workflowService, _dataAccess, _rundownDataAccess, obj, generateNewIdentifier);
        }
    }
}
