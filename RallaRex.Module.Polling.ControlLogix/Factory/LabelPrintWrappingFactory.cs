/*
 * Wraps LabelPrintEntity objects in LabelPrintViewModel instances and places them under
 * "ControlLogixWorkflows". They are the parent of "ControlLogixLabelPrintWorkflows", the category
 * that the Label and ExportableFile factories name in ChildOf. The child factory list is fetched
 * from the resolver on the first CreateWrapper call and then cached. Each view model built by this
 * instance receives that same list together with the logger and the copy-paste and workflow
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

    public class LabelPrintWrappingFactory : BaseViewWrappingFactory<LabelPrintEntity, LabelPrintViewModel> {

        #region Fields

        private readonly ILogger _logger;

        private readonly ICopyPasteService _copyPasteService;

        private readonly IPollingViewService _workflowService;

        private readonly IStrategyResolver _resolver;

        /// <summary>
        /// Null until the first CreateWrapper call. If the resolver returns null, it stays null and
        /// the lookup is retried on the next call.
        /// </summary>
        private IReadOnlyList<IViewWrappingFactory> _configurations;

        #endregion

        #region Constructors

        public LabelPrintWrappingFactory(ILogger logger, ICopyPasteService copyPasteService, IPollingViewService workflowService, IStrategyResolver resolver) {
            _logger = logger;
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _resolver = resolver;
        }

        #endregion

        #region Properties

        public override string Name => "Label Print";

        public override IEnumerable<string> ChildOf {
            get {
                yield return "ControlLogixWorkflows";
            }
        }

        public override IEnumerable<string> ParentToo {
            get {
                yield return "ControlLogixLabelPrintWorkflows";
            }
        }

        #endregion

        #region Methods

        protected override LabelPrintViewModel CreateWrapper(LabelPrintEntity obj, bool generateNewIdentifier) {
            _configurations = _configurations ?? _resolver.ResolveView(ParentToo);
            return new LabelPrintViewModel(_logger, _copyPasteService, _workflowService, _configurations, obj, generateNewIdentifier);
        }

        #endregion

    }

}
