/*
 * Parent view model for a high/low limit step. On top of BaseParentViewModel it holds one option,
 * ExecuteOnNokToBuild. The constructor reads it from the entity, the grid shows it under Inputs,
 * and InitializeModel writes it into a new entity.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels {
    public class HighLowLimitViewModel : BaseParentViewModel<HighLowLimitEntity> {

        private bool _executeOnNokToBuild;

        /// <summary>
        /// Factories, entity and services are handed to the base. This class copies only the flag,
        /// through its setter so a change notification fires.
        /// </summary>
        public HighLowLimitViewModel(ILogger logger,
                                     ICopyPasteService copyPasteService,
                                     IPollingViewService workflowService,
                                     IReadOnlyList<IViewWrappingFactory> factories,
                                     HighLowLimitEntity entity,
                                     bool generateNewIdentifier) : base(copyPasteService,
            workflowService,
            factories,
            entity,
            generateNewIdentifier)
            => ExecuteOnNokToBuild = entity.ExecuteOnNokToBuild;

        [Display(Name = "Execute Workflow on NOK to Build" , GroupName = "Inputs" )]
        public bool ExecuteOnNokToBuild
        {
            get => _executeOnNokToBuild;
            set => this.RaiseAndSetIfChanged( ref _executeOnNokToBuild , value );
        }

        /// <summary>
        /// The new entity carries only the current flag. Any child state is left to the base class.
        /// </summary>
        protected override HighLowLimitEntity InitializeModel()
            => new HighLowLimitEntity {
                ExecuteOnNokToBuild = ExecuteOnNokToBuild
            };
    }
}
