/*
 * Wraps a MarrySecondaryDataValueEntity in a MarrySecondaryDataValueViewModel. The view model gets
 * the copy-paste service, the polling view service, save-capable numeric characteristic access and
 * a text characteristic access typed only as ISimpleDataAccess. Its ChildOf key matches the
 * ParentToo of MarrySecondaryDataWrappingFactory. Its empty ParentToo means CreateWrapper needs no
 * resolver.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;
using RallaRex.View.Interfaces;
using System.Collections.Generic;
using RallaRex.Module.Polling.ControlLogix.ViewModels;

namespace RallaRex.Module.Polling.ControlLogix.Factory
{
    public class MarrySecondaryDataValueWrappingFactory : BaseViewWrappingFactory<MarrySecondaryDataValueEntity, MarrySecondaryDataValueViewModel>
    {
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        /// <summary>
        /// Declared with the narrower ISimpleDataAccess interface, whereas the numeric field uses
        /// ISimpleSaveDataAccess.
        /// </summary>
        private readonly ISimpleDataAccess<TextStdChar> _textStdCharDataAccess;

        public MarrySecondaryDataValueWrappingFactory(ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess,
            ISimpleDataAccess<TextStdChar> textStdCharDataAccess)
        {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _numericStdCharDataAccess = numericStdCharDataAccess;
            _textStdCharDataAccess = textStdCharDataAccess;
        }

        public override string Name =>  "Marry Secondary Data Value";
        public override IEnumerable<string> ChildOf => new[] {"ControlLogixMarrySecondaryDataWorkflows"};
        public override IEnumerable<string> ParentToo => new string[] {};

        /// <summary>
        /// A new view model per call. All instances share the injected services, and
        /// generateNewIdentifier passes straight through.
        /// </summary>
        protected override MarrySecondaryDataValueViewModel CreateWrapper(MarrySecondaryDataValueEntity obj, bool generateNewIdentifier)
        {
            return new MarrySecondaryDataValueViewModel(_copyPasteService, _workflowService, _numericStdCharDataAccess, _textStdCharDataAccess, obj, generateNewIdentifier);
        }
    }
}
