/*
 * Creates ExportableFileViewModel wrappers for ExportableFileEntity objects listed under the
 * "ControlLogixLabelPrintWorkflows" category. It is a leaf node: ParentToo is empty, so it needs
 * no resolver and no cached child factory list. CreateWrapper forwards the two injected services,
 * the entity and the identifier flag straight to the view model constructor.
 */
using System.Collections.Generic;
using RallaRex.View.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;

namespace RallaRex.Module.Polling.ControlLogix.Factory {

    public class ExportableFileWrappingFactory : BaseViewWrappingFactory<ExportableFileEntity, ExportableFileViewModel> {

        #region Fields

        private readonly ICopyPasteService _copyPasteService;

        private readonly IPollingViewService _workflowService;

        #endregion

        #region Constructors

        public ExportableFileWrappingFactory(ICopyPasteService copyPasteService, IPollingViewService workflowService) {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
        }

        #endregion

        #region Properties

        public override string Name => "File Workflow";

        public override IEnumerable<string> ChildOf {
            get {
                yield return "ControlLogixLabelPrintWorkflows";
            }
        }

        /// <summary>
        /// Returns a fresh empty list on every read. This node type declares no child categories.
        /// </summary>
        public override IEnumerable<string> ParentToo => new List<string>();

        #endregion

        #region Methods

        /// <summary>
        /// generateNewIdentifier is passed through unchanged.
        /// </summary>
        protected override ExportableFileViewModel CreateWrapper(ExportableFileEntity obj, bool generateNewIdentifier) => new ExportableFileViewModel(_copyPasteService, _workflowService, obj, generateNewIdentifier);

        #endregion

    }

}
