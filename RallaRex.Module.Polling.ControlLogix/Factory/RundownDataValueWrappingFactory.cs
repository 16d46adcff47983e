/*
 * Wraps each RundownDataValueEntity in a RundownDataValueViewModel, passing the copy-paste
 * service, the polling view service and a NumericStdChar save data access, each stored once at
 * construction. Its ChildOf key "ControlLogixRundownDataWorkflows" is the key
 * RundownDataWrappingFactory returns from ParentToo.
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
    public class RundownDataValueWrappingFactory
        : BaseViewWrappingFactory<RundownDataValueEntity, RundownDataValueViewModel> {

        readonly ICopyPasteService _copyPasteService;
        readonly IPollingViewService _workflowService;
        readonly ISimpleSaveDataAccess<NumericStdChar> _dataAccess;

        public RundownDataValueWrappingFactory(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> dataAccess) {

            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _dataAccess = dataAccess;
        }

        #region ViewWrappingFactoryBase
        public override string Name => "Rundown Data Value";

        public override IEnumerable<string> ChildOf => new[] { "ControlLogixRundownDataWorkflows" };

        /// <summary>
        /// Empty, so this factory names nothing beneath it and needs no resolver.
        /// </summary>
        public override IEnumerable<string> ParentToo => new string[0];
        #endregion

        #region BaseWrappingFactory
        protected override RundownDataValueViewModel CreateWrapper(
            RundownDataValueEntity obj,
            bool generateNewIdentifier) {

            // The same three services go to every wrapper; only obj and generateNewIdentifier vary
            // from call to call.
            return new RundownDataValueViewModel(
                _copyPasteService,
                _workflowService,
                _dataAccess,
                obj,
                generateNewIdentifier);
        }
        #endregion
    }
}
