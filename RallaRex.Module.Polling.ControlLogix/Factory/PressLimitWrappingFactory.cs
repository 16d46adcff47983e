/*
 * Wraps each PressLimitEntity in a PressLimitViewModel, passing the logger, the copy-paste
 * service, the polling view service and a list of child factories. The list is resolved from the
 * key "ControlLogixPressLimitWorkflows" on the first CreateWrapper call and then reused for each
 * later wrapper this instance creates. The factory itself sits under
 * "ControlLogixGetBuildWorkflows", like the other workflow factories.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using Serilog;
using System.Collections.Generic;

namespace RallaRex.Module.Polling.ControlLogix.Factory
{
    public class PressLimitWrappingFactory : BaseViewWrappingFactory<PressLimitEntity, ViewModels.PressLimitViewModel>
    {
        private readonly ILogger _logger;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly IStrategyResolver _resolver;
        /// <summary>
        /// This field holds the resolved child factories. It is null until CreateWrapper first
        /// runs.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _factories;

        public PressLimitWrappingFactory(ILogger logger,
                                         ICopyPasteService copyPasteService,
                                         IPollingViewService workflowService,
                                         IStrategyResolver resolver)
        {
            _logger = logger;
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        public override string Name => "Press Limit Workflow";
        public override IEnumerable<string> ChildOf => new[] { "ControlLogixGetBuildWorkflows" };
        public override IEnumerable<string> ParentToo => new[] { "ControlLogixPressLimitWorkflows" };
        protected override ViewModels.PressLimitViewModel CreateWrapper(PressLimitEntity obj, bool generateNewIdentifier)
        {
            // ParentToo builds a new one-element array on each access, but the resolver sees it
            // only once, because the field is no longer null after the first call.
            _factories = _factories ?? _resolver.ResolveView(ParentToo);
            return new ViewModels.PressLimitViewModel(_logger, _copyPasteService, _workflowService, _factories, obj, generateNewIdentifier);
        }
    }
}
