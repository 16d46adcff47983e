/*
 * Parent view model for a defining step that adds one option, ExecuteOnNokToBuild, to what
 * BaseParentViewModel already handles. The value is read from the entity when constructed, shown
 * in the grid under Inputs, and written back into a new entity by InitializeModel.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels {
    public class DefiningViewModel : BaseParentViewModel<DefiningEntity> {

        private bool _executeOnNokToBuild;

        /// <summary>
        /// The child view factories and the entity go to the base. Only ExecuteOnNokToBuild is
        /// copied here, through its setter so that a change notification fires.
        /// </summary>
        public DefiningViewModel(ILogger logger,
                                 ICopyPasteService copyPasteService,
                                 IPollingViewService workflowService,
                                 IReadOnlyList<IViewWrappingFactory> factories,
                                 DefiningEntity entity,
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
        /// The new entity carries only the current flag value.
        /// </summary>
        protected override DefiningEntity InitializeModel() => new DefiningEntity { ExecuteOnNokToBuild = ExecuteOnNokToBuild };
    }
}
