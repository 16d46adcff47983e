/*
 * Builds a DefiningValueViewModel around each DefiningValueEntity handed to CreateWrapper. Each
 * view model receives the copy-paste service, the polling view service and two save data accesses
 * that the constructor received. The factory lists itself under the key
 * "ControlLogixDefiningWorkflows", which is the same string DefiningWrappingFactory passes to its
 * resolver, and it offers no child keys of its own.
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
    public class DefiningValueWrappingFactory : BaseViewWrappingFactory<DefiningValueEntity, ViewModels.DefiningValueViewModel>
    {
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        /// <summary>
        /// The numeric and text save accesses are kept separately. Both go to every view model this
        /// factory builds, whatever the entity holds.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        private readonly ISimpleSaveDataAccess<TextStdChar> _textStdCharDataAccess;

        public DefiningValueWrappingFactory(ICopyPasteService copyPasteService,
                                            IPollingViewService workflowService,
                                            ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess,
                                            ISimpleSaveDataAccess<TextStdChar> textStdCharDataAccess)
        {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _numericStdCharDataAccess = numericStdCharDataAccess;
            _textStdCharDataAccess = textStdCharDataAccess;
        }

        public override string Name => "Defining Value";
        public override IEnumerable<string> ChildOf => new[] { "ControlLogixDefiningWorkflows" };
        /// <summary>
        /// This is an empty array rather than null, so the factory names no child keys and, unlike
        /// the workflow factories, needs no resolver.
        /// </summary>
        public override IEnumerable<string> ParentToo => new string[] { };
        protected override ViewModels.DefiningValueViewModel CreateWrapper(DefiningValueEntity obj, bool generateNewIdentifier)
        {
            // The same service instances go to every wrapper, and generateNewIdentifier is passed
            // through unchanged.
            return new ViewModels.DefiningValueViewModel(_copyPasteService, _workflowService, _numericStdCharDataAccess, _textStdCharDataAccess, obj, generateNewIdentifier);
        }
    }
}
