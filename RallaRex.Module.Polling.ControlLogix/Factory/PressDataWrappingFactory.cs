/*
 * Creates PressDataViewModel wrappers for PressDataEntity objects in the
 * "ControlLogixWriteDataWorkflows" group, alongside the numeric, text, rundown, high low limit and
 * CSV workflow factories. Each wrapper gets the logger, the copy-paste and polling view services,
 * and the factories resolved for "ControlLogixPressDataWorkflows". That is the ChildOf key of
 * PressDataValueWrappingFactory. The lookup is deferred to the first CreateWrapper call and then
 * cached.
 */
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using Serilog;
using System.Collections.Generic;

namespace RallaRex.Module.Polling.ControlLogix.Factory {
    public class PressDataWrappingFactory
        : BaseViewWrappingFactory<PressDataEntity, PressDataViewModel> {

        readonly ILogger _logger;
        readonly ICopyPasteService _copyPasteService;
        readonly IPollingViewService _workflowService;
        readonly IStrategyResolver _resolver;
        /// <summary>
        /// One resolved list per factory instance, shared by every PressDataViewModel it creates.
        /// </summary>
        IReadOnlyList<IViewWrappingFactory> _factories;

        public PressDataWrappingFactory(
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
        public override string Name => "Press Data Workflow";

        public override IEnumerable<string> ChildOf => new[] { "ControlLogixWriteDataWorkflows" };

        public override IEnumerable<string> ParentToo => new[] { "ControlLogixPressDataWorkflows" };
        #endregion

        #region BaseWrappingFactory
        protected override PressDataViewModel CreateWrapper(
            PressDataEntity obj,
            bool generateNewIdentifier) {

            // Null-coalescing assignment: the first non-null result is kept, so the resolver is
            // not called again afterwards.
            _factories = _factories ?? _resolver.ResolveView(ParentToo);

            return new PressDataViewModel(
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
