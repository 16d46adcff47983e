/*
 * Wraps a DirectedBuildEntity in a DirectedBuildViewModel for the workflow editor. The type
 * carries [Obsolete]. Its Name and both category strings are the same as those of
 * PrimaryContinuationBuildWrappingFactory: it is a child of "ControlLogixWorkflows" and the parent
 * of "ControlLogixGetBuildWorkflows". CreateWrapper resolves the factories for that child category
 * once, through the injected IStrategyResolver. It then passes that same list, with the logger and
 * the copy-paste and workflow services, into each view model.
 */
using System.Collections.Generic;
using System;
using Serilog;
using RallaRex.View.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;

namespace RallaRex.Module.Polling.ControlLogix.Factory {

    [Obsolete]
    public class DirectedBuildWrappingFactory : BaseViewWrappingFactory<DirectedBuildEntity, DirectedBuildViewModel> {

        #region Fields

        private readonly ILogger _logger;

        private readonly ICopyPasteService _copyPasteService;

        private readonly IPollingViewService _workflowService;

        private readonly IStrategyResolver _resolver;

        /// <summary>
        /// Cached child factory list, filled on the first CreateWrapper call and reused for every
        /// wrapper after that.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _configurations;

        #endregion

        #region Constructors

        public DirectedBuildWrappingFactory(ILogger logger, ICopyPasteService copyPasteService, IPollingViewService workflowService, IStrategyResolver resolver) {
            _logger = logger;
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        #endregion

        #region Properties

        public override string Name => "Get Build (Primary Identifier)";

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

        protected override DirectedBuildViewModel CreateWrapper(DirectedBuildEntity obj, bool generateNewIdentifier) {
            // Null-coalescing assignment: only the first call with an empty cache reaches the
            // resolver, so later wrappers share that first result.
            _configurations = _configurations ?? _resolver.ResolveView(ParentToo);
            return new DirectedBuildViewModel(_logger, _copyPasteService, _workflowService, _configurations, obj, generateNewIdentifier);
        }

        #endregion

    }

}
