/*
 * Builds SecondaryContinuationBuildViewModel wrappers for ContinuationBuildEntity objects, shown
 * as "Get Build (Secondary Identifier)" under "ControlLogixWorkflows". Like the primary variant,
 * they are the parent of "ControlLogixGetBuildWorkflows". It carries the most dependencies of
 * these factories: a logger, the copy-paste and workflow services, data access for NumericStdChar
 * and for TextStdChar records, and the resolver. On the first CreateWrapper call it resolves and
 * caches the child factory list. It then passes every dependency, the list, the entity and the
 * identifier flag to each new view model.
 */
using System.Collections.Generic;
using Serilog;
using RallaRex.View.Interfaces;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;

namespace RallaRex.Module.Polling.ControlLogix.Factory {

    public class SecondaryContinuationBuildWrappingFactory : BaseViewWrappingFactory<ContinuationBuildEntity, SecondaryContinuationBuildViewModel> {

        #region Fields

        private readonly ILogger _logger;

        private readonly ICopyPasteService _copyPasteService;

        private readonly IPollingViewService _workflowService;

        /// <summary>
        /// Numeric data access, passed to the view model ahead of the text one.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;

        /// <summary>
        /// Text data access, passed right after the numeric one and before the factory list.
        /// </summary>
        private readonly ISimpleSaveDataAccess<TextStdChar> _textStdCharDataAccess;

        private readonly IStrategyResolver _resolver;

        /// <summary>
        /// Cached result of ResolveView(ParentToo), filled lazily and reused by every later
        /// wrapper.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _configurations;

        #endregion
        
        #region Constructors

        public SecondaryContinuationBuildWrappingFactory(ILogger logger, ICopyPasteService copyPasteService, IPollingViewService workflowService
            , ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess, ISimpleSaveDataAccess<TextStdChar> textStdCharDataAccess, IStrategyResolver resolver) {
            _logger = logger;
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _numericStdCharDataAccess = numericStdCharDataAccess;
            _textStdCharDataAccess = textStdCharDataAccess;
            _resolver = resolver;
        }

        #endregion

        #region Properties

        public override string Name => "Get Build (Secondary Identifier)";

        public override IEnumerable<string> ChildOf {
            get {
                yield return "ControlLogixWorkflows";
            }
        }

        public override IEnumerable<string> ParentToo {
            get {
                yield return "ControlLogixGetBuildWorkflows";
            }
        }

        #endregion

        #region Methods

        protected override SecondaryContinuationBuildViewModel CreateWrapper(ContinuationBuildEntity obj, bool generateNewIdentifier) {
            // The resolver is skipped once the cache holds a list.
            _configurations = _configurations ?? _resolver.ResolveView(ParentToo);
            return new SecondaryContinuationBuildViewModel(_logger, _copyPasteService, _workflowService, _numericStdCharDataAccess, _textStdCharDataAccess, _configurations, obj, generateNewIdentifier);
        }
        #endregion
    }

}
