/*
 * Wraps each HighLowLimitEntity in a HighLowLimitViewModel and hands it the logger, the copy-paste
 * service, the polling view service and the factories the resolver returns for
 * "ControlLogixHighLowLimitWorkflows". That key is the ChildOf of
 * HighLowLimitValueWrappingFactory. The lookup happens on the first CreateWrapper call, and its
 * result is reused for every later wrapper from the same instance.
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
    public class HighLowLimitWrappingFactory : BaseViewWrappingFactory<HighLowLimitEntity, HighLowLimitViewModel>
    {
        private readonly ILogger _logger;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly IStrategyResolver _resolver;
        /// <summary>
        /// This field starts null and is filled by the first CreateWrapper call.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _factories;

        public HighLowLimitWrappingFactory(ILogger logger,
                                           ICopyPasteService copyPasteService,
                                           IPollingViewService workflowService,
                                           IStrategyResolver resolver)
        {
            _logger = logger;
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        public override string Name =>  "High / Low Limit Workflow";
        public override IEnumerable<string> ChildOf => new[] { "ControlLogixGetBuildWorkflows" };
        public override IEnumerable<string> ParentToo => new[] { "ControlLogixHighLowLimitWorkflows" };
        protected override HighLowLimitViewModel CreateWrapper(HighLowLimitEntity obj, bool generateNewIdentifier)
        {
            // The null-coalescing assignment resolves the child factories once. A null result
            // would be looked up again on the next call.
            _factories = _factories ?? _resolver.ResolveView(ParentToo);
            return new HighLowLimitViewModel(_logger, _copyPasteService, _workflowService, _factories, obj, generateNewIdentifier);
        }
    }
}
