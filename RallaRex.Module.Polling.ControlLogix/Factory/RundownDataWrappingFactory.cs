/*
 * Builds RundownDataViewModel wrappers for RundownDataEntity objects in the
 * "ControlLogixWriteDataWorkflows" group. Each one receives the logger, the copy-paste and polling
 * view services, and the factories the resolver returns for "ControlLogixRundownDataWorkflows",
 * the ChildOf key of RundownDataValueWrappingFactory. The constructor only stores services. The
 * resolver is first called when CreateWrapper runs, and its result is kept for later wrappers.
 */
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using Serilog;
using System.Collections.Generic;

namespace RallaRex.Module.Polling.ControlLogix.Factory {
    public class RundownDataWrappingFactory
        : BaseViewWrappingFactory<RundownDataEntity, RundownDataViewModel> {

        readonly ILogger _logger;
        readonly ICopyPasteService _copyPasteService;
        readonly IPollingViewService _workflowService;
        readonly IStrategyResolver _resolver;
        /// <summary>
        /// Null until CreateWrapper first runs; after that, it is the list every wrapper from this
        /// instance shares.
        /// </summary>
        IReadOnlyList<IViewWrappingFactory> _factories;

        public RundownDataWrappingFactory(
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
        public override string Name => "Rundown Data Workflow";

        public override IEnumerable<string> ChildOf => new[] { "ControlLogixWriteDataWorkflows" };

        public override IEnumerable<string> ParentToo => new[] { "ControlLogixRundownDataWorkflows" };
        #endregion

        #region BaseWrappingFactory
        protected override RundownDataViewModel CreateWrapper(
            RundownDataEntity obj,
            bool generateNewIdentifier) {

            // Reuses the stored list once set; a null result from the resolver is not cached, so
            // the next call retries.
            _factories = _factories ?? _resolver.ResolveView(ParentToo);

            return new RundownDataViewModel(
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
