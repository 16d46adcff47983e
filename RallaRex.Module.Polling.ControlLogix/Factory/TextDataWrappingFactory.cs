/*
 * Creates TextDataViewModel wrappers for TextDataEntity objects in the
 * "ControlLogixWriteDataWorkflows" group. Each wrapper gets the logger, the copy-paste and polling
 * view services, and the factories resolved for "ControlLogixTextDataWorkflows". That is the key
 * TextDataValueWrappingFactory returns from ChildOf. Resolution is deferred until the first
 * CreateWrapper call, and the list is then reused by every later wrapper from this instance.
 */
using RallaRex.Module.Polling.ControlLogix.ViewModels;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using Serilog;
using System.Collections.Generic;

namespace RallaRex.Module.Polling.ControlLogix.Factory {
    public class TextDataWrappingFactory
        : BaseViewWrappingFactory<TextDataEntity, TextDataViewModel> {

        readonly ILogger _logger;
        readonly ICopyPasteService _copyPasteService;
        readonly IPollingViewService _workflowService;
        readonly IStrategyResolver _resolver;
        /// <summary>
        /// Lazily filled cache of child factories; within this class, only CreateWrapper writes it.
        /// </summary>
        IReadOnlyList<IViewWrappingFactory> _factories;

        public TextDataWrappingFactory(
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
        public override string Name => "Text Data Workflow";

        public override IEnumerable<string> ChildOf => new[] { "ControlLogixWriteDataWorkflows" };

        public override IEnumerable<string> ParentToo => new[] { "ControlLogixTextDataWorkflows" };
        #endregion

        #region BaseWrappingFactory
        protected override TextDataViewModel CreateWrapper(
            TextDataEntity obj,
            bool generateNewIdentifier) {

            // Keeps the first non-null resolver result; ParentToo builds a fresh one-element array
            // each time it is read here.
            _factories = _factories ?? _resolver.ResolveView(ParentToo);

            return new TextDataViewModel(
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
