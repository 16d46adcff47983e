/*
 * Wraps PrimaryContinuationBuildEntity objects in PrimaryContinuationBuildViewModel instances,
 * shown as "Get Build (Primary Identifier)" under "ControlLogixWorkflows". These nodes are the
 * parent of "ControlLogixGetBuildWorkflows", the category ForceStatusWrappingFactory registers in;
 * DirectedBuildWrappingFactory declares the same name and categories. The first CreateWrapper call
 * asks the resolver for that category's factories and caches the list. Later calls reuse it, so
 * all view models from one factory instance share that list along with the logger and the two
 * services.
 */
using System.Collections.Generic;
using Serilog;
using RallaRex.View.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;

namespace RallaRex.Module.Polling.ControlLogix.Factory {

    public class PrimaryContinuationBuildWrappingFactory : BaseViewWrappingFactory<PrimaryContinuationBuildEntity, PrimaryContinuationBuildViewModel> {

        #region Fields

        private readonly ILogger _logger;

        private readonly ICopyPasteService _copyPasteService;

        private readonly IPollingViewService _workflowService;

        private readonly IStrategyResolver _resolver;

        /// <summary>
        /// Shared child factory list, null until the first wrapper is created.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _configurations;

        #endregion

        #region Constructors

        public PrimaryContinuationBuildWrappingFactory(ILogger logger, ICopyPasteService copyPasteService, IPollingViewService workflowService, IStrategyResolver resolver) {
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

        protected override PrimaryContinuationBuildViewModel CreateWrapper(PrimaryContinuationBuildEntity obj, bool generateNewIdentifier) {
            // Only a call that finds the cache null reaches the resolver.
            _configurations = _configurations ?? _resolver.ResolveView(ParentToo);
            return new PrimaryContinuationBuildViewModel(_logger, _copyPasteService, _workflowService, _configurations, obj, generateNewIdentifier);
        }

        #endregion

    }

}
