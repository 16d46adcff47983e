/*
 * Edits a RundownLimitEntity through BaseParentViewModel, adding only the ExecuteOnNokToBuild flag
 * shown under Inputs. The flag is read from the entity in the constructor and written into a new
 * entity by InitializeModel. The base constructor takes the entity after the factories, unlike
 * BaseViewModel, which takes it first.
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
    public class RundownLimitViewModel : BaseParentViewModel<RundownLimitEntity>
    {
        private bool _executeOnNokToBuild;

        public RundownLimitViewModel(
            ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            RundownLimitEntity entity,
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
        /// Only the flag is set; other members of the new entity keep whatever defaults
        /// RundownLimitEntity gives them.
        /// </summary>
        protected override RundownLimitEntity InitializeModel() => new RundownLimitEntity
        {
            ExecuteOnNokToBuild = this.ExecuteOnNokToBuild,
        };
    }
}
