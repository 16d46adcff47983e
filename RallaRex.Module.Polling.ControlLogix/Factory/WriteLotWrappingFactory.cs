/*
 * Creates WriteLotViewModel wrappers for WriteLotEntity objects in the "ControlLogixWorkflows"
 * group, beside the heartbeat and part selection factories. It stores only the copy-paste and
 * polling view services. It passes them to each new view model along with the entity and its
 * generateNewIdentifier flag.
 */
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using System.Collections.Generic;

namespace RallaRex.Module.Polling.ControlLogix.Factory {
    public class WriteLotWrappingFactory
        : BaseViewWrappingFactory<WriteLotEntity, WriteLotViewModel> {

        readonly ICopyPasteService _copyPasteService;
        readonly IPollingViewService _workflowService;

        public WriteLotWrappingFactory(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService) {

            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
        }

        #region ViewWrappingFactoryBase
        public override string Name => "Write Lot";

        public override IEnumerable<string> ChildOf => new[] { "ControlLogixWorkflows" };

        /// <summary>
        /// Empty, so no group is named beneath write lot and no resolver is taken.
        /// </summary>
        public override IEnumerable<string> ParentToo => new string[0];
        #endregion

        #region BaseWrappingFactory
        protected override WriteLotViewModel CreateWrapper(
            WriteLotEntity obj,
            bool generateNewIdentifier) {

            // The same two services go to every wrapper; nothing is cached between calls.
            return new WriteLotViewModel(
                _copyPasteService,
                _workflowService,
                obj,
                generateNewIdentifier);
        }
        #endregion
    }
}
