/*
 * Wraps each TextDataValueEntity in a TextDataValueViewModel built from the copy-paste service,
 * the polling view service and a TextStdChar save data access set at construction. Its ChildOf key
 * "ControlLogixTextDataWorkflows" matches the ParentToo key of TextDataWrappingFactory. It holds
 * no resolver and hands its view models no child factories.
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
    public class TextDataValueWrappingFactory
        : BaseViewWrappingFactory<TextDataValueEntity, TextDataValueViewModel> {

        readonly ICopyPasteService _copyPasteService;
        readonly IPollingViewService _workflowService;
        /// <summary>
        /// TextStdChar here, where the other value factories in this folder take NumericStdChar.
        /// </summary>
        readonly ISimpleSaveDataAccess<TextStdChar> _dataAccess;

        public TextDataValueWrappingFactory(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<TextStdChar> dataAccess) {

            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _dataAccess = dataAccess;
        }

        #region ViewWrappingFactoryBase
        public override string Name => "Text Data Value";

        public override IEnumerable<string> ChildOf => new[] { "ControlLogixTextDataWorkflows" };

        /// <summary>
        /// A new empty array on each read; no group is named beneath text data values.
        /// </summary>
        public override IEnumerable<string> ParentToo => new string[0];
        #endregion

        #region BaseWrappingFactory
        protected override TextDataValueViewModel CreateWrapper(
            TextDataValueEntity obj,
            bool generateNewIdentifier) {

            // generateNewIdentifier is forwarded unchanged to the view model.
            return new TextDataValueViewModel(
                _copyPasteService,
                _workflowService,
                _dataAccess,
                obj,
                generateNewIdentifier);
        }
        #endregion
    }
}
