/*
 * Wraps each SingleRundownLimitEntity in a SingleRundownLimitViewModel and passes the logger, the
 * copy-paste service, the polling view service and the factories the resolver returns for
 * "ControlLogixSingleRundownLimitWorkflows". That key matches the ChildOf of
 * SingleRundownLimitValueWrappingFactory. Resolution happens once, on the first CreateWrapper
 * call, and the same list serves every later wrapper from this instance.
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
    public class SingleRundownLimitWrappingFactory : BaseViewWrappingFactory<SingleRundownLimitEntity, SingleRundownLimitViewModel>
    {
        private readonly ILogger _logger;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly IStrategyResolver _resolver;
        /// <summary>
        /// This field stays null until CreateWrapper first runs, so the resolver is not used during
        /// construction.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _factories;

        public SingleRundownLimitWrappingFactory(ILogger logger,
                                                 ICopyPasteService copyPasteService,
                                                 IPollingViewService workflowService,
                                                 IStrategyResolver resolver)
        {
            _logger = logger;
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        public override string Name =>  "Rundown Limit Workflow (Single)";
        public override IEnumerable<string> ChildOf => new[] { "ControlLogixGetBuildWorkflows" };
        public override IEnumerable<string> ParentToo => new[] { "ControlLogixSingleRundownLimitWorkflows" };
        protected override SingleRundownLimitViewModel CreateWrapper(SingleRundownLimitEntity obj, bool generateNewIdentifier)
        {
            // The null-coalescing assignment caches the resolver result. Later calls skip the
            // lookup unless that result was null.
            _factories = _factories ?? _resolver.ResolveView(ParentToo);
            return new SingleRundownLimitViewModel(_logger, _copyPasteService, _workflowService, _factories, obj, generateNewIdentifier);
        }
    }
}
