/*
 * Edits a TargetToleranceLimitEntity through BaseParentViewModel, exposing only the
 * ExecuteOnNokToBuild flag under Inputs. The constructor copies the flag from the entity, and
 * InitializeModel copies it into a new entity, so a setting added here must be handled in both
 * places to survive a save.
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
    public class TargetToleranceLimitViewModel : BaseParentViewModel<TargetToleranceLimitEntity>
    {
        private bool _executeOnNokToBuild;

        public TargetToleranceLimitViewModel(
            ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            TargetToleranceLimitEntity entity,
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
        /// Only ExecuteOnNokToBuild is copied; the rest of the new entity is left at the defaults
        /// TargetToleranceLimitEntity defines.
        /// </summary>
        protected override TargetToleranceLimitEntity InitializeModel() => new TargetToleranceLimitEntity
        {
            ExecuteOnNokToBuild = this.ExecuteOnNokToBuild,
        };
    }
}
