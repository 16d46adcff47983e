/*
 * Wraps an UpdateReworkStrategyEntity in an UpdateReworkStrategyViewModel, passing only the
 * copy-paste service and the polling view service. The factory sits under the write-data group key
 * and declares no key of its own, so it neither uses a resolver nor supplies child factories.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;
using RallaRex.View.Interfaces;
using System.Collections.Generic;
using RallaRex.Module.Polling.ControlLogix.ViewModels;

namespace RallaRex.Module.Polling.ControlLogix.Factory
{
    public class UpdateReworkStrategyWrappingFactory : BaseViewWrappingFactory<UpdateReworkStrategyEntity, UpdateReworkStrategyViewModel>
    {
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;

        public UpdateReworkStrategyWrappingFactory(ICopyPasteService copyPasteService,
            IPollingViewService workflowService)
        {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
        }

        public override string Name =>  "Update Rework Strategy Workflow";
        public override IEnumerable<string> ChildOf => new[] {"ControlLogixWriteDataWorkflows"};
        /// <summary>
        /// Empty, unlike the other write-data workflow factories, so no entries are resolved
        /// beneath it.
        /// </summary>
        public override IEnumerable<string> ParentToo => new string[] {};

        /// <summary>
        /// Each call builds a new view model from the two shared services. generateNewIdentifier is
        /// forwarded unchanged.
        /// </summary>
        protected override UpdateReworkStrategyViewModel CreateWrapper(UpdateReworkStrategyEntity obj, bool generateNewIdentifier)
        {
            return new UpdateReworkStrategyViewModel(_copyPasteService, _workflowService, obj, generateNewIdentifier);
        }
    }
}
