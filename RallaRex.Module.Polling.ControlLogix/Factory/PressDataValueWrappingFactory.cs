/*
 * Wraps each PressDataValueEntity in a PressDataValueViewModel using the copy-paste service, the
 * polling view service and a NumericStdChar save data access taken at construction. Its ChildOf
 * key "ControlLogixPressDataWorkflows" matches the ParentToo key of PressDataWrappingFactory. With
 * an empty ParentToo and no resolver, it supplies no child factories to its view models.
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
    public class PressDataValueWrappingFactory
        : BaseViewWrappingFactory<PressDataValueEntity, PressDataValueViewModel> {

        readonly ICopyPasteService _copyPasteService;
        readonly IPollingViewService _workflowService;
        /// <summary>
        /// Typed on NumericStdChar, as in the numeric, high low limit and rundown value factories;
        /// the text value factory takes TextStdChar instead.
        /// </summary>
        readonly ISimpleSaveDataAccess<NumericStdChar> _dataAccess;

        public PressDataValueWrappingFactory(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> dataAccess) {

            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _dataAccess = dataAccess;
        }

        #region ViewWrappingFactoryBase
        public override string Name => "Press Data Value";

        public override IEnumerable<string> ChildOf => new[] { "ControlLogixPressDataWorkflows" };

        public override IEnumerable<string> ParentToo => new string[0];
        #endregion

        #region BaseWrappingFactory
        protected override PressDataValueViewModel CreateWrapper(
            PressDataValueEntity obj,
            bool generateNewIdentifier) {

            return new PressDataValueViewModel(
                _copyPasteService,
                _workflowService,
                _dataAccess,
                obj,
                generateNewIdentifier);
        }
        #endregion
    }
}
