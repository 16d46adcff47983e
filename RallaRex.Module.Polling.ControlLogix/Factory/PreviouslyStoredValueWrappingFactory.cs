/*
 * Builds a PreviouslyStoredValueViewModel for each PreviouslyStoredValueEntity, supplying the
 * copy-paste service, the polling view service and save accesses for NumericStdChar and
 * TextStdChar. It is registered under "ControlLogixPreviouslyStoredWorkflows", which is the key
 * PreviouslyStoredWrappingFactory passes to its resolver. Its empty ParentToo shows it contributes
 * no child keys.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using System.Collections.Generic;

namespace RallaRex.Module.Polling.ControlLogix.Factory
{
    public class PreviouslyStoredValueWrappingFactory : BaseViewWrappingFactory<PreviouslyStoredValueEntity, ViewModels.PreviouslyStoredValueViewModel>
    {
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        /// <summary>
        /// Numeric and text accesses are both held. This gives the view model one access per type,
        /// with the same pairing the defining value factory uses.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericDataAccess;
        private readonly ISimpleSaveDataAccess<TextStdChar> _textDataAccess;

        public PreviouslyStoredValueWrappingFactory(ICopyPasteService copyPasteService,
                                                    IPollingViewService workflowService,
                                                    ISimpleSaveDataAccess<NumericStdChar> numericDataAccess,
                                                    ISimpleSaveDataAccess<TextStdChar> textDataAccess)
        {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _numericDataAccess = numericDataAccess;
            _textDataAccess = textDataAccess;
        }

        public override string Name => "Previously Stored Value";
        public override IEnumerable<string> ChildOf => new[] { "ControlLogixPreviouslyStoredWorkflows" };
        /// <summary>
        /// An empty array, not null, signals no children, so this factory has no resolver field.
        /// </summary>
        public override IEnumerable<string> ParentToo => new string[] { };
        protected override ViewModels.PreviouslyStoredValueViewModel CreateWrapper(PreviouslyStoredValueEntity obj, bool generateNewIdentifier)
        {
            // The services reach the view model in constructor order, followed by the entity and
            // the flag that tells whether a new identifier is generated.
            return new ViewModels.PreviouslyStoredValueViewModel(_copyPasteService, _workflowService, _numericDataAccess, _textDataAccess, obj, generateNewIdentifier);
        }
    }
}
