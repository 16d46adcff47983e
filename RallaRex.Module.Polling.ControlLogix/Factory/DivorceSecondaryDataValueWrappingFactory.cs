/*
 * Wraps a DivorceSecondaryDataValueEntity in a DivorceSecondaryDataValueViewModel. The view model
 * gets the copy-paste service, the polling view service, save-capable numeric characteristic
 * access and a text characteristic access typed as ISimpleDataAccess rather than
 * ISimpleSaveDataAccess. Its single ChildOf key is the same string that
 * DivorceSecondaryDataWrappingFactory returns as ParentToo. ParentToo is empty here.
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
    public class DivorceSecondaryDataValueWrappingFactory : BaseViewWrappingFactory<DivorceSecondaryDataValueEntity, DivorceSecondaryDataValueViewModel>
    {
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        /// <summary>
        /// Typed as ISimpleDataAccess, unlike the numeric field, so a replacement dependency only
        /// has to satisfy that interface.
        /// </summary>
        private readonly ISimpleDataAccess<TextStdChar> _textStdCharDataAccess;

        public DivorceSecondaryDataValueWrappingFactory(ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess,
            ISimpleDataAccess<TextStdChar> textStdCharDataAccess)
        {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _numericStdCharDataAccess = numericStdCharDataAccess;
            _textStdCharDataAccess = textStdCharDataAccess;
        }

        public override string Name =>  "Divorce Secondary Data Value";
        public override IEnumerable<string> ChildOf => new[] {"ControlLogixDivorceSecondaryDataWorkflows"};
        public override IEnumerable<string> ParentToo => new string[] {};

        /// <summary>
        /// Each call returns a fresh view model that shares the four injected services.
        /// generateNewIdentifier is passed through untouched.
        /// </summary>
        protected override DivorceSecondaryDataValueViewModel CreateWrapper(DivorceSecondaryDataValueEntity obj, bool generateNewIdentifier)
        {
            return new DivorceSecondaryDataValueViewModel(_copyPasteService, _workflowService, _numericStdCharDataAccess, _textStdCharDataAccess, obj, generateNewIdentifier);
        }
    }
}
