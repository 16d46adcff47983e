/*
 * Builds LabelViewModel wrappers for LabelEntity objects and links two levels of the label tree.
 * It is a child of "ControlLogixLabelPrintWorkflows" and the parent of
 * "ControlLogixLabelWorkflows", where LabelSaveWrappingFactory registers. Unlike the other parent
 * factories here, it takes no logger. Its view model is built from the two services, the cached
 * child factory list, the entity and the identifier flag.
 */
using System.Collections.Generic;
using RallaRex.View.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;

namespace RallaRex.Module.Polling.ControlLogix.Factory {

    public class LabelWrappingFactory : BaseViewWrappingFactory<LabelEntity, LabelViewModel> {

        #region Fields

        private readonly ICopyPasteService _copyPasteService;

        private readonly IPollingViewService _workflowService;

        private readonly IStrategyResolver _resolver;

        /// <summary>
        /// Resolved from ParentToo on the first CreateWrapper call and reused afterwards.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _configurations;

        #endregion

        #region Constructors

        public LabelWrappingFactory(ICopyPasteService copyPasteService, IPollingViewService workflowService, IStrategyResolver resolver) {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        #endregion

        #region Properties

        public override string Name => "Label Workflow";

        public override IEnumerable<string> ChildOf {
            get {
                yield return "ControlLogixLabelPrintWorkflows";
            }
        }

        public override IEnumerable<string> ParentToo {
            get {
                yield return "ControlLogixLabelWorkflows";
            }
        }

        #endregion

        #region Methods

        protected override LabelViewModel CreateWrapper(LabelEntity obj, bool generateNewIdentifier) {
            // Because this runs here and not in the constructor, the resolver is first consulted
            // when the first label is wrapped.
            _configurations = _configurations ?? _resolver.ResolveView(ParentToo);
            return new LabelViewModel(_copyPasteService, _workflowService, _configurations, obj, generateNewIdentifier);
        }

        #endregion

    }

}
