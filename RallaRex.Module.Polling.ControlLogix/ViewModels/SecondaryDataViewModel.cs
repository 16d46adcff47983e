/*
 * Parent view model with no settings of its own. All behaviour comes from the base class and the
 * passed factories, and its model entity is always empty.
 */
using System.Collections.Generic;

using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;

using Serilog;

using RallaRex.View.Interfaces;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels {
    public class SecondaryDataViewModel : BaseParentViewModel<SecondaryDataEntity> {
        public SecondaryDataViewModel(ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            SecondaryDataEntity entity,
            bool generateNewIdentifier) : base(copyPasteService, workflowService, factories, entity, generateNewIdentifier) {
        }

        /// <summary>
        /// There are no fields to copy, so a new empty entity is returned on each call.
        /// </summary>
        protected override SecondaryDataEntity InitializeModel() {
            return new SecondaryDataEntity();
        }
    }
}
