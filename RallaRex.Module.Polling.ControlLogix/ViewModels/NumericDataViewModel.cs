/*
 * Wraps a NumericDataEntity in BaseParentViewModel, forwarding the services, factories, entity and
 * identifier flag. It holds no settings of its own, and InitializeModel returns a new default
 * entity that ignores the values of the constructor's entity.
 */
using System.Collections.Generic;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using Serilog;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class NumericDataViewModel : BaseParentViewModel<NumericDataEntity>
    {
        public NumericDataViewModel(
            ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            NumericDataEntity entity,
            bool generateNewIdentifier)
            : base(copyPasteService, workflowService, factories, entity,
                generateNewIdentifier)
        {
        }

        protected override NumericDataEntity InitializeModel()
        {
            return new NumericDataEntity();
        }
    }
}
