/*
 * Wraps each NumericDataValueEntity in a NumericDataValueViewModel built from the copy-paste
 * service, the polling view service and a NumericStdChar save data access. All three are stored at
 * construction and shared by every wrapper. Its ChildOf key "ControlLogixNumericDataWorkflows"
 * equals the ParentToo key that NumericDataWrappingFactory hands to its resolver.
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
    public class NumericDataValueWrappingFactory
        : BaseViewWrappingFactory<NumericDataValueEntity, NumericDataValueViewModel> {

        readonly ICopyPasteService _copyPasteService;
        readonly IPollingViewService _workflowService;
        readonly ISimpleSaveDataAccess<NumericStdChar> _dataAccess;

        public NumericDataValueWrappingFactory(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> dataAccess) {

            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _dataAccess = dataAccess;
        }

        #region ViewWrappingFactoryBase
        public override string Name => "Numeric Data Value";

        public override IEnumerable<string> ChildOf => new[] { "ControlLogixNumericDataWorkflows" };

        /// <summary>
        /// Returns a new empty array on each read, so no group is named beneath this factory and no
        /// resolver is needed.
        /// </summary>
        public override IEnumerable<string> ParentToo => new string[0];
        #endregion

        #region BaseWrappingFactory
        protected override NumericDataValueViewModel CreateWrapper(
            NumericDataValueEntity obj,
            bool generateNewIdentifier) {

            // generateNewIdentifier passes through untouched to the view model.
            return new NumericDataValueViewModel(
                _copyPasteService,
                _workflowService,
                _dataAccess,
                obj,
                generateNewIdentifier);
        }
        #endregion
    }
}
