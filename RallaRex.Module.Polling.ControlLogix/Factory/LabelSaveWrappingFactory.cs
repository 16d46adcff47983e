/*
 * Creates LabelSaveViewModel wrappers for LabelSaveEntity items. These sit under
 * "ControlLogixLabelWorkflows", the category that LabelWrappingFactory declares in ParentToo. With
 * no child categories of its own, it holds only the copy-paste and workflow services and builds
 * one new view model per call.
 */
using System.Collections.Generic;
using RallaRex.View.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;

namespace RallaRex.Module.Polling.ControlLogix.Factory {

    public class LabelSaveWrappingFactory : BaseViewWrappingFactory<LabelSaveEntity, LabelSaveViewModel> {

        #region Fields

        private readonly ICopyPasteService _copyPasteService;

        private readonly IPollingViewService _workflowService;

        #endregion

        #region Constructors

        public LabelSaveWrappingFactory(ICopyPasteService copyPasteService, IPollingViewService workflowService) {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
        }

        #endregion

        #region Properties

        public override string Name => "Label Save Workflow";

        public override IEnumerable<string> ChildOf {
            get {
                yield return "ControlLogixLabelWorkflows";
            }
        }

        /// <summary>
        /// Empty list, because label save steps declare no child categories.
        /// </summary>
        public override IEnumerable<string> ParentToo => new List<string>();

        #endregion

        #region Methods

        /// <summary>
        /// The entity and the identifier flag go to the view model as given.
        /// </summary>
        protected override LabelSaveViewModel CreateWrapper(LabelSaveEntity obj, bool generateNewIdentifier) => new LabelSaveViewModel(_copyPasteService, _workflowService, obj, generateNewIdentifier);

        #endregion

    }

}
