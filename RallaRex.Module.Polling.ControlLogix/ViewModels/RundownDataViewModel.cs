/*
 * Parent view model for rundown data. It forwards its services, child view factories and entity to
 * BaseParentViewModel and holds no editable values of its own.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using Serilog;
using System.Collections.Generic;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class RundownDataViewModel : BaseParentViewModel<RundownDataEntity>
    {

        public RundownDataViewModel(ILogger logger, ICopyPasteService copyPasteService, IPollingViewService workflowService, IReadOnlyList<IViewWrappingFactory> factories, RundownDataEntity entity, bool generateNewIdentifier) 
            : base(copyPasteService, workflowService, factories, entity, generateNewIdentifier)
        {

        }

        protected override RundownDataEntity InitializeModel()
        {
            
            // Returns an entity with only default values, since this class has no properties to
            // copy into it.
            return new RundownDataEntity();
        }
    }
}
