/*
 * Creates NumericDataViewModel wrappers for NumericDataEntity objects in the
 * "ControlLogixWriteDataWorkflows" group. Each wrapper receives the logger, the copy-paste and
 * polling view services, and the factories resolved for the ParentToo key
 * "ControlLogixNumericDataWorkflows". That is the key NumericDataValueWrappingFactory returns from
 * ChildOf. Resolution waits for the first CreateWrapper call, and the result is kept for every
 * later wrapper.
 */
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using Serilog;
using System.Collections.Generic;

namespace RallaRex.Module.Polling.ControlLogix.Factory {
    public class NumericDataWrappingFactory
        : BaseViewWrappingFactory<NumericDataEntity, NumericDataViewModel> {

        readonly ILogger _logger;
        readonly ICopyPasteService _copyPasteService;
        readonly IPollingViewService _workflowService;
        readonly IStrategyResolver _resolver;
        /// <summary>
        /// Filled lazily; within this class, only CreateWrapper writes it.
        /// </summary>
        IReadOnlyList<IViewWrappingFactory> _factories;

        public NumericDataWrappingFactory(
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
        public override string Name => "Numeric Data Workflow";

        public override IEnumerable<string> ChildOf => new[] { "ControlLogixWriteDataWorkflows" };

        public override IEnumerable<string> ParentToo => new[] { "ControlLogixNumericDataWorkflows" };
        #endregion

        #region BaseWrappingFactory
        protected override NumericDataViewModel CreateWrapper(
            NumericDataEntity obj,
            bool generateNewIdentifier) {

            // The first non-null resolver result is cached; until then, each call asks the
            // resolver again.
            _factories = _factories ?? _resolver.ResolveView(ParentToo);

            return new NumericDataViewModel(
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
