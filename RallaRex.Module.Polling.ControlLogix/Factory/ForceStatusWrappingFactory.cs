/*
 * Supplies ForceStatusViewModel wrappers for ForceStatusEntity items in the
 * "ControlLogixGetBuildWorkflows" category, which the Get Build factories in this module list in
 * their ParentToo. It declares no child categories of its own, so it keeps neither a resolver nor
 * a cached factory list. CreateWrapper hands the copy-paste and workflow services, the entity and
 * the identifier flag straight to the view model.
 */
using System.Collections.Generic;
using RallaRex.View.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;

namespace RallaRex.Module.Polling.ControlLogix.Factory {

    public class ForceStatusWrappingFactory : BaseViewWrappingFactory<ForceStatusEntity, ForceStatusViewModel> {

        #region Fields

        private readonly ICopyPasteService _copyPasteService;

        private readonly IPollingViewService _workflowService;

        #endregion

        #region Constructors

        public ForceStatusWrappingFactory(ICopyPasteService copyPasteService, IPollingViewService workflowService) {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
        }

        #endregion

        #region Properties

        public override string Name => "Force Status Workflow";

        public override IEnumerable<string> ChildOf {
            get {
                yield return "ControlLogixGetBuildWorkflows";
            }
        }

        public override IEnumerable<string> ParentToo => new List<string>();
                
        #endregion

        #region Methods

        /// <summary>
        /// generateNewIdentifier is forwarded unchanged; this factory makes no decision about
        /// identifiers.
        /// </summary>
        protected override ForceStatusViewModel CreateWrapper(ForceStatusEntity obj, bool generateNewIdentifier) => new ForceStatusViewModel(_copyPasteService, _workflowService, obj, generateNewIdentifier);

        #endregion

    }

}
