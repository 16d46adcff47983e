/*
 * Wraps each RundownLimitEntity in a RundownLimitViewModel together with the logger, the
 * copy-paste service, the polling view service and the factories resolved for
 * "ControlLogixRundownLimitWorkflows". That key is the ChildOf of
 * RundownLimitValueWrappingFactory. The child list is looked up on the first CreateWrapper call
 * and reused afterwards.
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
    public class RundownLimitWrappingFactory : BaseViewWrappingFactory<RundownLimitEntity, RundownLimitViewModel>
    {
        private readonly ILogger _logger;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly IStrategyResolver _resolver;
        /// <summary>
        /// This field is null until the first CreateWrapper call and then keeps the resolved list
        /// for the life of the instance.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _factories;

        public RundownLimitWrappingFactory(ILogger logger,
                                           ICopyPasteService copyPasteService,
                                           IPollingViewService workflowService,
                                           IStrategyResolver resolver)
        {
            _logger = logger;
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        public override string Name =>  "Rundown Limit Workflow (Array)";
        public override IEnumerable<string> ChildOf => new[] { "ControlLogixGetBuildWorkflows" };
        public override IEnumerable<string> ParentToo => new[] { "ControlLogixRundownLimitWorkflows" };
        protected override RundownLimitViewModel CreateWrapper(RundownLimitEntity obj, bool generateNewIdentifier)
        {
            // The list is resolved only when the field is null. A null result from the resolver
            // would be retried on the next call.
            _factories = _factories ?? _resolver.ResolveView(ParentToo);
            return new RundownLimitViewModel(_logger, _copyPasteService, _workflowService, _factories, obj, generateNewIdentifier);
        }
    }
}
