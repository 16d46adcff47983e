/*
 * Produces GetLotValueViewModel wrappers for GetLotValueEntity items registered under
 * "ControlLogixGetLotWorkflows". As a leaf with an empty ParentToo, it keeps no resolver or child
 * factory list. Each CreateWrapper call builds one new view model from the two injected services,
 * the entity and the identifier flag.
 */
using System.Collections.Generic;
using RallaRex.View.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;

namespace RallaRex.Module.Polling.ControlLogix.Factory {

    public class GetLotValueWrappingFactory : BaseViewWrappingFactory<GetLotValueEntity, GetLotValueViewModel> {

        #region Fields

        private readonly ICopyPasteService _copyPasteService;

        private readonly IPollingViewService _workflowService;

        #endregion

        #region Constructors

        public GetLotValueWrappingFactory(ICopyPasteService copyPasteService, IPollingViewService workflowService) {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Display name for this node type.
        /// </summary>
        public override string Name => "Get Lot Value";

        public override IEnumerable<string> ChildOf {
            get {
                yield return "ControlLogixGetLotWorkflows";
            }
        }

        /// <summary>
        /// Empty, because this node type declares no child categories.
        /// </summary>
        public override IEnumerable<string> ParentToo => new List<string>();

        #endregion

        #region Methods

        /// <summary>
        /// Every view model built here shares the same two service instances.
        /// </summary>
        protected override GetLotValueViewModel CreateWrapper(GetLotValueEntity obj, bool generateNewIdentifier) => new GetLotValueViewModel(_copyPasteService, _workflowService, obj, generateNewIdentifier);

        #endregion

    }

}
