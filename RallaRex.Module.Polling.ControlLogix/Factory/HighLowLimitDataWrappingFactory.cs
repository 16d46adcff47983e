/*
 * Builds HighLowLimitDataViewModel wrappers for HighLowLimitDataEntity objects in the
 * "ControlLogixWriteDataWorkflows" group. Each view model gets the logger, the copy-paste and
 * polling view services, and the factories the resolver returns for the ParentToo key
 * "ControlLogixHighLowLimitDataWorkflows". That is the ChildOf key of
 * HighLowLimitDataValueWrappingFactory. The list is looked up on the first CreateWrapper call and
 * then reused.
 */
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using Serilog;
using System.Collections.Generic;

namespace RallaRex.Module.Polling.ControlLogix.Factory {
    public class HighLowLimitDataWrappingFactory
        : BaseViewWrappingFactory<HighLowLimitDataEntity, HighLowLimitDataViewModel> {

        readonly ILogger _logger;
        readonly ICopyPasteService _copyPasteService;
        readonly IPollingViewService _workflowService;
        readonly IStrategyResolver _resolver;
        /// <summary>
        /// Null until CreateWrapper first runs, then one list shared by all wrappers this instance
        /// makes.
        /// </summary>
        IReadOnlyList<IViewWrappingFactory> _factories;

        public HighLowLimitDataWrappingFactory(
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
        public override string Name => "High Low Limit Data Workflow";

        public override IEnumerable<string> ChildOf => new[] { "ControlLogixWriteDataWorkflows" };

        public override IEnumerable<string> ParentToo => new[] { "ControlLogixHighLowLimitDataWorkflows" };
        #endregion

        #region BaseWrappingFactory
        protected override HighLowLimitDataViewModel CreateWrapper(
            HighLowLimitDataEntity obj,
            bool generateNewIdentifier) {

            // The ?? keeps the first non-null result; a null from the resolver leaves the field
            // null, and the next call resolves again.
            _factories = _factories ?? _resolver.ResolveView(ParentToo);

            return new HighLowLimitDataViewModel(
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
