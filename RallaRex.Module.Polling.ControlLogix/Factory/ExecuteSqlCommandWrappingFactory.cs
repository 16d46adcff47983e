/*
 * Wraps an ExecuteSqlCommandEntity in an ExecuteSqlCommandViewModel along with the logger, both
 * services and a list of child view factories. The list is resolved from the strategy resolver
 * with this factory's ParentToo key, which ExecuteSqlCommandValueWrappingFactory lists in ChildOf.
 * The resolution is deferred to the first CreateWrapper call rather than done in the constructor,
 * and then kept.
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
    public class ExecuteSqlCommandWrappingFactory : BaseViewWrappingFactory<ExecuteSqlCommandEntity, ExecuteSqlCommandViewModel>
    {
        private readonly ILogger _logger;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly IStrategyResolver _resolver;
        /// <summary>
        /// Stays null until CreateWrapper first runs. It then holds one list reused by all later
        /// view models.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _factories;

        public ExecuteSqlCommandWrappingFactory(ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IStrategyResolver resolver)
        {
            _logger = logger;
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        public override string Name =>  "Execute SQL Command Workflow";
        /// <summary>
        /// Listed under both the get-build and write-data group keys.
        /// </summary>
        public override IEnumerable<string> ChildOf => new[] {"ControlLogixGetBuildWorkflows", "ControlLogixWriteDataWorkflows"};
        public override IEnumerable<string> ParentToo => new[] {"ControlLogixExecuteSqlCommandWorkflows"};

        protected override ExecuteSqlCommandViewModel CreateWrapper(ExecuteSqlCommandEntity obj, bool generateNewIdentifier)
        {
            // The first call populates the cache and later calls skip the resolver. A null result
            // leaves the field null, so the lookup is simply attempted again next time.
            _factories = _factories ?? _resolver.ResolveView(ParentToo);
            return new ExecuteSqlCommandViewModel(_logger, _copyPasteService, _workflowService, _factories, obj, generateNewIdentifier);
        }
    }
}
