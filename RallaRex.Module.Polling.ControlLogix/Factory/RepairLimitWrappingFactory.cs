/*
 * Wraps each RepairLimitEntity in a RepairLimitViewModel using only the copy-paste service and the
 * polling view service. It sits under "ControlLogixGetBuildWorkflows" like the workflow factories,
 * but it declares no child keys and holds no resolver.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using System.Collections.Generic;

namespace RallaRex.Module.Polling.ControlLogix.Factory
{
    public class RepairLimitWrappingFactory : BaseViewWrappingFactory<RepairLimitEntity, ViewModels.RepairLimitViewModel>
    {
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;

        public RepairLimitWrappingFactory(ICopyPasteService copyPasteService,
                                          IPollingViewService workflowService)
        {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
        }

        public override string Name => "Is Repairable Workflow";
        public override IEnumerable<string> ChildOf => new[] { "ControlLogixGetBuildWorkflows" };
        /// <summary>
        /// Because ParentToo is empty, this workflow factory has no value factories beneath it.
        /// </summary>
        public override IEnumerable<string> ParentToo => new string[] { };
        protected override ViewModels.RepairLimitViewModel CreateWrapper(RepairLimitEntity obj, bool generateNewIdentifier)
        {
            // The entity and the generateNewIdentifier flag go through unchanged; no data access
            // is supplied.
            return new ViewModels.RepairLimitViewModel(_copyPasteService, _workflowService, obj, generateNewIdentifier);
        }
    }
}
