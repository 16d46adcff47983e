/*
 * Wraps a GetLotEntity in a GetLotViewModel, giving it both services and a list of child view
 * factories. The list is resolved with the ControlLogixGetLotWorkflows key. The list is looked up
 * on the first CreateWrapper call and cached for every later call. The factory lists
 * ControlLogixWorkflows as ChildOf, the same key WriteDataWrappingFactory uses.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;
using RallaRex.View.Interfaces;
using System.Collections.Generic;
using RallaRex.Module.Polling.ControlLogix.ViewModels;

namespace RallaRex.Module.Polling.ControlLogix.Factory
{
    public class GetLotWrappingFactory : BaseViewWrappingFactory<GetLotEntity, GetLotViewModel>
    {
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly IStrategyResolver _resolver;
        /// <summary>
        /// Cache of the resolver's result for ParentToo. It is null before the first wrapper is
        /// created.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _configurations;

        public GetLotWrappingFactory(ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IStrategyResolver resolver)
        {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        public override string Name =>  "Get Lot";
        public override IEnumerable<string> ChildOf => new[] {"ControlLogixWorkflows"};
        public override IEnumerable<string> ParentToo => new[] {"ControlLogixGetLotWorkflows"};

        protected override GetLotViewModel CreateWrapper(GetLotEntity obj, bool generateNewIdentifier)
        {
            // The ?? means the resolver is queried only while the cache is null. One successful
            // lookup serves all later view models from this factory.
            _configurations = _configurations ?? _resolver.ResolveView(ParentToo);
            return new GetLotViewModel(_copyPasteService, _workflowService, _configurations, obj, generateNewIdentifier);
        }
    }
}
