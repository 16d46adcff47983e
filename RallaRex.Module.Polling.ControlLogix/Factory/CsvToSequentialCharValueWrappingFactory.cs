/*
 * Wraps a CsvToSequentialCharValueEntity in a CsvToSequentialCharValueViewModel. The view model
 * gets the copy-paste service, the polling view service and save-capable data access for numeric
 * and text standard characteristics. Name, ChildOf and ParentToo are fixed strings. The empty
 * ParentToo means this factory names no key of its own, and CreateWrapper never consults a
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
    public class CsvToSequentialCharValueWrappingFactory : BaseViewWrappingFactory<CsvToSequentialCharValueEntity, CsvToSequentialCharValueViewModel>
    {
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        /// <summary>
        /// Handed unchanged to each view model; the factory itself never reads or saves through
        /// either data access.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        private readonly ISimpleSaveDataAccess<TextStdChar> _textStdCharDataAccess;

        public CsvToSequentialCharValueWrappingFactory(ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess,
            ISimpleSaveDataAccess<TextStdChar> textStdCharDataAccess)
        {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _numericStdCharDataAccess = numericStdCharDataAccess;
            _textStdCharDataAccess = textStdCharDataAccess;
        }

        public override string Name =>  "CSV to Sequential Characteristic Value";
        /// <summary>
        /// Each read builds a new array, so a caller that changes the returned sequence does not
        /// alter what later reads return.
        /// </summary>
        public override IEnumerable<string> ChildOf => new[] {"ControlLogixCsvToSequentialCharWorkflows"};
        public override IEnumerable<string> ParentToo => new string[] {};

        /// <summary>
        /// Builds a new view model on every call, with no caching. The factory does not inspect
        /// generateNewIdentifier; it only forwards it to the view model.
        /// </summary>
        protected override CsvToSequentialCharValueViewModel CreateWrapper(CsvToSequentialCharValueEntity obj, bool generateNewIdentifier)
        {
            return new CsvToSequentialCharValueViewModel(_copyPasteService, _workflowService, _numericStdCharDataAccess, _textStdCharDataAccess, obj, generateNewIdentifier);
        }
    }
}
