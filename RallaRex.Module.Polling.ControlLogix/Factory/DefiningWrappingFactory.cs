/*
 * Wraps each DefiningEntity in a DefiningViewModel together with a list of child factories. That
 * list comes from the resolver for the key "ControlLogixDefiningWorkflows", which is the ChildOf
 * key of DefiningValueWrappingFactory. The list is fetched on the first CreateWrapper call and
 * kept afterwards, so every view model built by one instance of this factory shares the same list.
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
    public class DefiningWrappingFactory : BaseViewWrappingFactory<DefiningEntity, DefiningViewModel>
    {
        private readonly ILogger _logger;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly IStrategyResolver _resolver;
        /// <summary>
        /// This field is not readonly because it stays null until the first CreateWrapper call
        /// fills it.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _factories;

        public DefiningWrappingFactory(ILogger logger,
                                       ICopyPasteService copyPasteService,
                                       IPollingViewService workflowService,
                                       IStrategyResolver resolver)
        {
            _logger = logger;
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        public override string Name =>  "Defining Value Workflow";
        public override IEnumerable<string> ChildOf => new[] { "ControlLogixGetBuildWorkflows" };
        public override IEnumerable<string> ParentToo => new[] { "ControlLogixDefiningWorkflows" };
        protected override DefiningViewModel CreateWrapper(DefiningEntity obj, bool generateNewIdentifier)
        {
            // The resolver is asked only while the field is null. Later calls reuse the stored
            // list, but a null result would cause another lookup on the next call.
            _factories = _factories ?? _resolver.ResolveView(ParentToo);
            return new DefiningViewModel(_logger, _copyPasteService, _workflowService, _factories, obj, generateNewIdentifier);
        }
    }
}
