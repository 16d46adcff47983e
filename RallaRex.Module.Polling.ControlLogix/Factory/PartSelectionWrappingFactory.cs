/*
 * Builds PartSelectionViewModel wrappers for PartSelectionEntity objects in the
 * "ControlLogixWorkflows" group. It takes no logger. Each view model receives the copy-paste and
 * polling view services and the factories the resolver returns for
 * "ControlLogixPartSelectionWorkflows". That lookup happens on the first CreateWrapper call, and
 * the stored list is reused for every later wrapper.
 */
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using System.Collections.Generic;

namespace RallaRex.Module.Polling.ControlLogix.Factory {
    public class PartSelectionWrappingFactory
        : BaseViewWrappingFactory<PartSelectionEntity, PartSelectionViewModel> {

        readonly ICopyPasteService _copyPasteService;
        readonly IPollingViewService _workflowService;
        readonly IStrategyResolver _resolver;
        /// <summary>
        /// Holds the resolved child factories; null until CreateWrapper first runs.
        /// </summary>
        IReadOnlyList<IViewWrappingFactory> _configurations;

        public PartSelectionWrappingFactory(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IStrategyResolver resolver) {

            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        #region ViewWrappingFactoryBase
        public override string Name => "Part Selection";

        public override IEnumerable<string> ChildOf => new[] { "ControlLogixWorkflows" };

        public override IEnumerable<string> ParentToo => new[] { "ControlLogixPartSelectionWorkflows" };
        #endregion

        #region BaseWrappingFactory
        protected override PartSelectionViewModel CreateWrapper(
            PartSelectionEntity obj,
            bool generateNewIdentifier) {

            // The resolver is consulted only while the field is null, so all wrappers from one
            // instance share a single list once it is set.
            _configurations = _configurations ?? _resolver.ResolveView(ParentToo);

            return new PartSelectionViewModel(
                _copyPasteService,
                _workflowService,
                _configurations,
                obj,
                generateNewIdentifier);
        }
        #endregion
    }
}
