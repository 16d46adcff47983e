/*
 * Wraps a MarrySecondaryDataEntity in a MarrySecondaryDataViewModel along with the logger, both
 * services and a list of child view factories. The list is resolved from the strategy resolver
 * using this factory's ParentToo key, the key MarrySecondaryDataValueWrappingFactory lists in
 * ChildOf. Resolution waits for the first CreateWrapper call and the result is then cached.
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
    public class MarrySecondaryDataWrappingFactory : BaseViewWrappingFactory<MarrySecondaryDataEntity, MarrySecondaryDataViewModel>
    {
        private readonly ILogger _logger;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly IStrategyResolver _resolver;
        /// <summary>
        /// Null before the first CreateWrapper; afterwards it is the shared child-factory list.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _factories;

        public MarrySecondaryDataWrappingFactory(ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IStrategyResolver resolver)
        {
            _logger = logger;
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        public override string Name =>  "Marry Secondary Data Workflow";
        /// <summary>
        /// Registered under both the get-build and write-data group keys.
        /// </summary>
        public override IEnumerable<string> ChildOf => new[] {"ControlLogixGetBuildWorkflows", "ControlLogixWriteDataWorkflows"};
        public override IEnumerable<string> ParentToo => new[] {"ControlLogixMarrySecondaryDataWorkflows"};

        protected override MarrySecondaryDataViewModel CreateWrapper(MarrySecondaryDataEntity obj, bool generateNewIdentifier)
        {
            // Only a null cache triggers a resolver call, so normally one lookup per factory
            // instance. A null result is retried on the next call.
            _factories = _factories ?? _resolver.ResolveView(ParentToo);
            return new MarrySecondaryDataViewModel(_logger, _copyPasteService, _workflowService, _factories, obj, generateNewIdentifier);
        }
    }
}
