/*
 * Wraps each TargetToleranceLimitEntity in a TargetToleranceLimitViewModel with the logger, the
 * copy-paste service, the polling view service and the child factories resolved for
 * "ControlLogixTargetToleranceLimitWorkflows". That key is the ChildOf of
 * TargetToleranceLimitValueWrappingFactory. The child list is fetched on the first CreateWrapper
 * call and handed unchanged to every later view model from this instance.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Infrastructure;
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using System.Collections.Generic;
using Serilog;

namespace RallaRex.Module.Polling.ControlLogix.Factory
{
    public class TargetToleranceLimitWrappingFactory : BaseViewWrappingFactory<TargetToleranceLimitEntity, TargetToleranceLimitViewModel>
    {
        private readonly ILogger _logger;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly IStrategyResolver _resolver;
        /// <summary>
        /// This list is null at construction and is set by the first CreateWrapper call.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _factories;
        public TargetToleranceLimitWrappingFactory(ILogger logger,
                                                   ICopyPasteService copyPasteService,
                                                   IPollingViewService workflowService,
                                                   IStrategyResolver resolver)
        {
            _logger = logger;
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        public override string Name =>  "Target ± Tolerance Limit Workflow";
        public override IEnumerable<string> ChildOf => new[] { "ControlLogixGetBuildWorkflows" };
        public override IEnumerable<string> ParentToo => new[] { "ControlLogixTargetToleranceLimitWorkflows" };
        protected override TargetToleranceLimitViewModel CreateWrapper(TargetToleranceLimitEntity obj, bool generateNewIdentifier)
        {
            // The resolver is called only while the cached list is null. A null result would
            // trigger another lookup on the next wrapper.
            _factories = _factories ?? _resolver.ResolveView(ParentToo);
            return new TargetToleranceLimitViewModel(_logger, _copyPasteService, _workflowService, _factories, obj, generateNewIdentifier);
        }
    }
}
