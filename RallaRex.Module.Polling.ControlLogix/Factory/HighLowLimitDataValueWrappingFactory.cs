/*
 * Wraps each HighLowLimitDataValueEntity in a HighLowLimitDataValueViewModel, giving it the
 * copy-paste service, the polling view service and a NumericStdChar save data access, all stored
 * at construction. Its ChildOf key "ControlLogixHighLowLimitDataWorkflows" is the same string
 * HighLowLimitDataWrappingFactory passes to its resolver from ParentToo.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using System.Collections.Generic;

namespace RallaRex.Module.Polling.ControlLogix.Factory {
    public class HighLowLimitDataValueWrappingFactory
        : BaseViewWrappingFactory<HighLowLimitDataValueEntity, HighLowLimitDataValueViewModel> {

        readonly ICopyPasteService _copyPasteService;
        readonly IPollingViewService _workflowService;
        /// <summary>
        /// Shared by every view model this factory creates; the factory itself only forwards it.
        /// </summary>
        readonly ISimpleSaveDataAccess<NumericStdChar> _dataAccess;

        public HighLowLimitDataValueWrappingFactory(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> dataAccess) {

            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _dataAccess = dataAccess;
        }

        #region ViewWrappingFactoryBase
        public override string Name => "High Low Limit Data Value";

        public override IEnumerable<string> ChildOf => new[] { "ControlLogixHighLowLimitDataWorkflows" };

        /// <summary>
        /// Empty, so this factory names no child group of its own and needs no resolver.
        /// </summary>
        public override IEnumerable<string> ParentToo => new string[0];
        #endregion

        #region BaseWrappingFactory
        protected override HighLowLimitDataValueViewModel CreateWrapper(
            HighLowLimitDataValueEntity obj,
            bool generateNewIdentifier) {

            return new HighLowLimitDataValueViewModel(
                _copyPasteService,
                _workflowService,
                _dataAccess,
                obj,
                generateNewIdentifier);
        }
        #endregion
    }
}
