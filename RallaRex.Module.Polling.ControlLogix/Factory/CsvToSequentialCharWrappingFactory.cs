/*
 * Builds CsvToSequentialCharViewModel wrappers around CsvToSequentialCharEntity objects and places
 * them in a tree of factories keyed by strings. ChildOf names the group this factory joins, and
 * ParentToo names the group whose factories its view models receive. The constructor only stores
 * the injected services. The child factory list is resolved on the first CreateWrapper call and
 * reused by every later wrapper.
 */
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using Serilog;
using System.Collections.Generic;

namespace RallaRex.Module.Polling.ControlLogix.Factory {
    public class CsvToSequentialCharWrappingFactory
        : BaseViewWrappingFactory<CsvToSequentialCharEntity, CsvToSequentialCharViewModel> {

        readonly ILogger _logger;
        readonly ICopyPasteService _copyPasteService;
        readonly IPollingViewService _workflowService;
        readonly IStrategyResolver _resolver;
        /// <summary>
        /// Null until the first CreateWrapper call; after that, every view model this factory
        /// creates receives this same list instance.
        /// </summary>
        IReadOnlyList<IViewWrappingFactory> _factories;

        public CsvToSequentialCharWrappingFactory(
            ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IStrategyResolver resolver) {

            _logger = logger;
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        #region ViewWrappingFactoryBase
        public override string Name => "CSV to Sequential Characteristic Workflow";

        public override IEnumerable<string> ChildOf => new[] { "ControlLogixWriteDataWorkflows" };

        /// <summary>
        /// Sealed, so a subclass cannot change the key that CreateWrapper passes to the resolver.
        /// </summary>
        public sealed override IEnumerable<string> ParentToo => new[] { "ControlLogixCsvToSequentialCharWorkflows" };
        #endregion

        #region BaseWrappingFactory
        protected override CsvToSequentialCharViewModel CreateWrapper(
            CsvToSequentialCharEntity obj,
            bool generateNewIdentifier) {

            // Resolves only while the field is null. The first non-null result is stored and later
            // calls skip the resolver; a null result leaves the field null, so the next call asks
            // again.
            _factories = _factories ?? _resolver.ResolveView(ParentToo);

            return new CsvToSequentialCharViewModel(
                _logger,
                _copyPasteService,
                _workflowService,
                _factories, //populated from value in ParentToo
                obj,
                generateNewIdentifier);
        }
        #endregion
    }
}
