/*
 * Wraps a TargetToleranceDataEntity in a TargetToleranceDataViewModel along with the logger, both
 * services and a list of child view factories. The list is resolved with this factory's ParentToo
 * key, the key TargetToleranceDataValueWrappingFactory lists in ChildOf. The list is fetched on
 * the first CreateWrapper call and kept for later calls. ChildOf names only the write-data group.
 */
using System.Collections.Generic;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;
using RallaRex.View.Interfaces;
using Serilog;
using RallaRex.Module.Polling.ControlLogix.ViewModels;

namespace RallaRex.Module.Polling.ControlLogix.Factory
{
    public class TargetToleranceDataWrappingFactory : BaseViewWrappingFactory<TargetToleranceDataEntity, TargetToleranceDataViewModel>
    {
        private readonly ILogger _logger;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly IStrategyResolver _resolver;
        /// <summary>
        /// Cache for the resolver's result. It is null until the first CreateWrapper call.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _factories;

        public TargetToleranceDataWrappingFactory(ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IStrategyResolver resolver)
        {
            _logger = logger;
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        public override string Name =>  "Target Tolerance Data Workflow";
        public override IEnumerable<string> ChildOf => new[] {"ControlLogixWriteDataWorkflows"};
        public override IEnumerable<string> ParentToo => new[] {"ControlLogixTargetToleranceDataWorkflows"};

        protected override TargetToleranceDataViewModel CreateWrapper(TargetToleranceDataEntity obj, bool generateNewIdentifier)
        {
            // A null cache causes one resolver call, and the stored list is reused afterwards. If
            // the resolver returns null, the next call tries again.
            _factories = _factories ?? _resolver.ResolveView(ParentToo);
            return new TargetToleranceDataViewModel(_logger, _copyPasteService, _workflowService, _factories, obj, generateNewIdentifier);
        }
    }
}
