/*
 * Creates HeartbeatViewModel wrappers for HeartbeatEntity objects in the "ControlLogixWorkflows"
 * group, passing along the copy-paste and polling view services it was built with. It takes no
 * resolver and its ParentToo is empty, so it names no child group and hands its view models no
 * child factories.
 */
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using System.Collections.Generic;

namespace RallaRex.Module.Polling.ControlLogix.Factory {
    public class HeartbeatWrappingFactory
        : BaseViewWrappingFactory<HeartbeatEntity, HeartbeatViewModel> {

        readonly ICopyPasteService _copyPasteService;
        readonly IPollingViewService _workflowService;

        public HeartbeatWrappingFactory(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService) {

            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
        }

        #region ViewWrappingFactoryBase
        public override string Name => "Heartbeat";

        public override IEnumerable<string> ChildOf => new[] { "ControlLogixWorkflows" };

        /// <summary>
        /// A new empty array on each read; no group key is offered for other factories to sit under
        /// this one.
        /// </summary>
        public override IEnumerable<string> ParentToo => new string[0];
        #endregion

        #region BaseWrappingFactory
        protected override HeartbeatViewModel CreateWrapper(
            HeartbeatEntity obj,
            bool generateNewIdentifier) {

            // generateNewIdentifier is passed through unchanged; this factory does not act on it
            // itself.
            return new HeartbeatViewModel(
                _copyPasteService,
                _workflowService,
                obj,
                generateNewIdentifier);
        }
        #endregion
    }
}
