/*
 * Edits the single setting of a PreviouslyStoredEntity, ExecuteOnNokToBuild, on top of
 * BaseParentViewModel. The base receives the copy-paste service, workflow service, view factories,
 * entity and identifier flag. The constructor reads the flag from the entity and InitializeModel
 * writes it into a fresh entity, so the two must stay in step.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;
using Serilog;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class PreviouslyStoredViewModel : BaseParentViewModel<PreviouslyStoredEntity>
    {
        private bool _executeOnNokToBuild;

        public PreviouslyStoredViewModel(
            ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            PreviouslyStoredEntity entity,
            bool generateNewIdentifier) : base(copyPasteService, workflowService, factories, entity, generateNewIdentifier)
        {
            ExecuteOnNokToBuild = entity.ExecuteOnNokToBuild;
        }

        [Display(Name = "Execute Workflow on NOK to Build", GroupName = "Inputs")]
        public bool ExecuteOnNokToBuild
        {
            get => _executeOnNokToBuild;
            set => this.RaiseAndSetIfChanged(ref _executeOnNokToBuild, value);
        }

        /// <summary>
        /// Only ExecuteOnNokToBuild is copied; any other member of the new entity keeps its
        /// initializer default.
        /// </summary>
        protected override PreviouslyStoredEntity InitializeModel() => new PreviouslyStoredEntity
        {
            ExecuteOnNokToBuild = this.ExecuteOnNokToBuild,
        };
    }
}
