/*
 * Wraps PressLimitValueEntity items, registered under "ControlLogixPressLimitWorkflows", in
 * PressLimitValueViewModel instances. Besides the copy-paste and workflow services, it holds two
 * ISimpleSaveDataAccess instances, one typed on NumericStdChar and one on PressLimitMinimal, and
 * passes both to every view model it builds. ParentToo is empty, so no child factory lookup is
 * involved, and CreateWrapper is a single constructor call.
 */
using System.Collections.Generic;
using RallaRex.View.Interfaces;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Process;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;

namespace RallaRex.Module.Polling.ControlLogix.Factory {

    public class PressLimitValueWrappingFactory : BaseViewWrappingFactory<PressLimitValueEntity, PressLimitValueViewModel> {

        #region Fields

        private readonly ICopyPasteService _copyPasteService;

        private readonly IPollingViewService _workflowService;

        /// <summary>
        /// Data access for NumericStdChar records, passed to each view model as its third
        /// constructor argument.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _dataAccess;

        /// <summary>
        /// Data access for PressLimitMinimal records, passed to each view model immediately after
        /// _dataAccess.
        /// </summary>
        private readonly ISimpleSaveDataAccess<PressLimitMinimal> _pressDataAccess;

        #endregion

        #region Constructors

        public PressLimitValueWrappingFactory(ICopyPasteService copyPasteService, IPollingViewService workflowService, ISimpleSaveDataAccess<NumericStdChar> dataAccess, ISimpleSaveDataAccess<PressLimitMinimal> pressDataAccess) {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _dataAccess = dataAccess;
            _pressDataAccess = pressDataAccess;
        }

        #endregion

        #region Properties

        public override string Name => "Press Limit Value";

        public override IEnumerable<string> ChildOf {
            get {
                yield return "ControlLogixPressLimitWorkflows";
            }
        }

        /// <summary>
        /// Empty, because press limit values declare no child categories.
        /// </summary>
        public override IEnumerable<string> ParentToo => new List<string>();

        #endregion

        #region Methods

        protected override PressLimitValueViewModel CreateWrapper(PressLimitValueEntity obj, bool generateNewIdentifier) => new PressLimitValueViewModel(_copyPasteService, _workflowService, _dataAccess, _pressDataAccess, obj, generateNewIdentifier);

        #endregion

    }

}
