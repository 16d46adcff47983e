/*
 * Wraps a WriteDataEntity in a WriteDataViewModel along with the logger, both services,
 * save-capable text characteristic access and a list of child view factories. The list is resolved
 * with the ControlLogixWriteDataWorkflows key. The DivorceSecondaryData, MarrySecondaryData,
 * ExecuteSqlCommand, SecondaryData, TargetToleranceData and UpdateReworkStrategy wrapping
 * factories all list that key in ChildOf. The resolution is deferred to the first CreateWrapper
 * call and cached.
 */
using System.Collections.Generic;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;
using RallaRex.View.Interfaces;
using Serilog;
using RallaRex.Module.Polling.ControlLogix.ViewModels;

namespace RallaRex.Module.Polling.ControlLogix.Factory
{
    public class WriteDataWrappingFactory : BaseViewWrappingFactory<WriteDataEntity, WriteDataViewModel>
    {
        private readonly ILogger _logger;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly ISimpleSaveDataAccess<TextStdChar> _textStdCharDataAccess;
        private readonly IStrategyResolver _resolver;
        /// <summary>
        /// Null until the first CreateWrapper call; then the shared child-factory list.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _configurations;

        public WriteDataWrappingFactory(ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<TextStdChar> textStdCharDataAccess,
            IStrategyResolver resolver)
        {
            _logger = logger;
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _textStdCharDataAccess = textStdCharDataAccess;
            _resolver = resolver;
        }

        public override string Name =>  "Write Data";
        /// <summary>
        /// The same top-level key GetLotWrappingFactory lists in ChildOf.
        /// </summary>
        public override IEnumerable<string> ChildOf => new[] {"ControlLogixWorkflows"};
        public override IEnumerable<string> ParentToo => new[] {"ControlLogixWriteDataWorkflows"};

        protected override WriteDataViewModel CreateWrapper(WriteDataEntity obj, bool generateNewIdentifier)
        {
            // The ?? limits the resolver to one call per factory instance once a non-null list is
            // returned. A null result leaves the field null, so the lookup repeats.
            _configurations = _configurations ?? _resolver.ResolveView(ParentToo);
            return new WriteDataViewModel(_logger, _copyPasteService, _workflowService, _textStdCharDataAccess, _configurations, obj, generateNewIdentifier);
        }
    }
}
