/*
 * Wraps each PreviouslyStoredEntity in a PreviouslyStoredViewModel with the logger, the copy-paste
 * service, the polling view service and the child factories that the resolver returns for
 * "ControlLogixPreviouslyStoredWorkflows". That key matches the ChildOf of
 * PreviouslyStoredValueWrappingFactory. The child list is resolved lazily on the first
 * CreateWrapper call and is then shared by every view model from this instance.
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
    public class PreviouslyStoredWrappingFactory : BaseViewWrappingFactory<PreviouslyStoredEntity, PreviouslyStoredViewModel>
    {
        private readonly ILogger _logger;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly IStrategyResolver _resolver;
        /// <summary>
        /// This list stays null until the first CreateWrapper call and is never reassigned once it
        /// holds a value.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _factories;

        public PreviouslyStoredWrappingFactory(ILogger logger,
                                               ICopyPasteService copyPasteService,
                                               IPollingViewService workflowService,
                                               IStrategyResolver resolver)
        {
            _logger = logger;
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        public override string Name =>  "Previously Stored Workflow";
        public override IEnumerable<string> ChildOf => new[] { "ControlLogixGetBuildWorkflows" };
        public override IEnumerable<string> ParentToo => new[] { "ControlLogixPreviouslyStoredWorkflows" };
        protected override PreviouslyStoredViewModel CreateWrapper(PreviouslyStoredEntity obj, bool generateNewIdentifier)
        {
            // The resolver is consulted only while the field is null. After that, the stored list
            // is passed to each new view model.
            _factories = _factories ?? _resolver.ResolveView(ParentToo);
            return new PreviouslyStoredViewModel(_logger, _copyPasteService, _workflowService, _factories, obj, generateNewIdentifier);
        }
    }
}
