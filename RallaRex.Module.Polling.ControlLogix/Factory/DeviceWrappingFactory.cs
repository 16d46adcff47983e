/*
 * Builds the device-level view model that wraps a DeviceEntity, and places devices in the workflow
 * tree under the "DeviceWorkflows" category, as the parent of "ControlLogixWorkflows" nodes. The
 * base factory calls CreateWrapper. On its first call, CreateWrapper asks the resolver for the
 * factories that serve the ParentToo categories and caches that list. Every later DeviceViewModel
 * gets the same list, plus the logger and the copy-paste and workflow services.
 */
using System.Collections.Generic;
using Serilog;
using RallaRex.View.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;

namespace RallaRex.Module.Polling.ControlLogix.Factory {

    public class DeviceWrappingFactory : BaseViewWrappingFactory<DeviceEntity, DeviceViewModel> {

        #region Fields

        private readonly ILogger _logger;

        private readonly ICopyPasteService _copyPasteService;

        private readonly IPollingViewService _workflowService;

        private readonly IStrategyResolver _resolver;

        /// <summary>
        /// Stays null until the first CreateWrapper call, then holds the resolved child factory
        /// list that every later view model shares.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _configurations;

        #endregion

        #region Constructors

        public DeviceWrappingFactory(ILogger logger, ICopyPasteService copyPasteService, IPollingViewService workflowService, IStrategyResolver resolver) {
            _logger = logger;
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        #endregion

        #region Properties

        public override string Name => "Control Logix Device";

        public override IEnumerable<string> ChildOf {
            get {
                yield return "DeviceWorkflows";
            }
        }

        /// <summary>
        /// Sealed, so a subclass cannot change the category list that the cached factory list is
        /// resolved from.
        /// </summary>
        public sealed override IEnumerable<string> ParentToo {
            get {
                yield return "ControlLogixWorkflows";
            }
        }

        #endregion

        #region Methods

        protected override DeviceViewModel CreateWrapper(DeviceEntity obj, bool generateNewIdentifier) {
            // The resolver is called only while the cache is null. If ResolveView itself returns
            // null, the lookup simply runs again on the next call.
            _configurations = _configurations ?? _resolver.ResolveView(ParentToo);
            return new DeviceViewModel(_logger, _copyPasteService, _workflowService, _configurations, obj, generateNewIdentifier);
        }

        #endregion

    }

}
