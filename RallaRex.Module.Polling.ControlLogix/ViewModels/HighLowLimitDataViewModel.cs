/*
 * Wraps a HighLowLimitDataEntity in BaseParentViewModel, forwarding the services, factories,
 * entity and identifier flag unchanged. It adds no editable settings of its own.
 */
using System.Collections.Generic;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using Serilog;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class HighLowLimitDataViewModel : BaseParentViewModel<HighLowLimitDataEntity>
    {
        public HighLowLimitDataViewModel(
            ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            HighLowLimitDataEntity entity,
            bool generateNewIdentifier)
            : base(copyPasteService, workflowService, factories, entity, generateNewIdentifier)
        {
        }

        /// <summary>
        /// Returns a default entity, and none of the constructor entity's values are carried into
        /// it.
        /// </summary>
        protected override HighLowLimitDataEntity InitializeModel()
        {
            return new HighLowLimitDataEntity();
        }
    }
}
