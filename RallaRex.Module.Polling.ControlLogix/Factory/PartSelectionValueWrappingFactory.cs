/*
 * Creates PartSelectionValueViewModel wrappers for PartSelectionValueEntity items in the
 * "ControlLogixPartSelectionWorkflows" category. ParentToo is empty, so this factory keeps no
 * resolver or cached factory list. Each CreateWrapper call constructs one new view model from the
 * copy-paste service, the workflow service, the entity and the generateNewIdentifier flag, in that
 * argument order.
 */
using System.Collections.Generic;
using RallaRex.View.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;

namespace RallaRex.Module.Polling.ControlLogix.Factory {

    public class PartSelectionValueWrappingFactory : BaseViewWrappingFactory<PartSelectionValueEntity, PartSelectionValueViewModel> {

        #region Fields

        private readonly ICopyPasteService _copyPasteService;

        private readonly IPollingViewService _workflowService;

        #endregion

        #region Constructors

        public PartSelectionValueWrappingFactory(ICopyPasteService copyPasteService, IPollingViewService workflowService) {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
        }

        #endregion

        #region Properties

        public override string Name => "Part Selection Value";

        public override IEnumerable<string> ChildOf {
            get {
                yield return "ControlLogixPartSelectionWorkflows";
            }
        }

        /// <summary>
        /// A new empty list on each read, because this node type declares no child categories.
        /// </summary>
        public override IEnumerable<string> ParentToo => new List<string>();

        #endregion

        #region Methods

        /// <summary>
        /// Every view model this factory creates shares the same two service instances.
        /// </summary>
        protected override PartSelectionValueViewModel CreateWrapper(PartSelectionValueEntity obj, bool generateNewIdentifier) => new PartSelectionValueViewModel(_copyPasteService, _workflowService, obj, generateNewIdentifier);

        #endregion

    }

}
