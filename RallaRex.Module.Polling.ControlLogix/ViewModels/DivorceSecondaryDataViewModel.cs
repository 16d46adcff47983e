/*
 * Parent view model for a group of child steps. The child handling comes from the base class
 * through the passed factories. Its only setting is the ExecuteOnNokToBuild flag, which it loads
 * from the entity and writes back in InitializeModel.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;

using ReactiveUI;

using Serilog;

using RallaRex.View.Interfaces;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels {
    public class DivorceSecondaryDataViewModel : BaseParentViewModel<DivorceSecondaryDataEntity> {
        /// <summary>
        /// Backing field for ExecuteOnNokToBuild. It changes only through the property setter, so
        /// every change raises a notification.
        /// </summary>
        private bool _executeOnNokToBuild;

        public DivorceSecondaryDataViewModel(ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            DivorceSecondaryDataEntity entity,
            bool generateNewIdentifier) : base(copyPasteService, workflowService, factories, entity, generateNewIdentifier) {
            // Only this flag is copied here. The base constructor receives the entity for
            // everything else.
            ExecuteOnNokToBuild = entity.ExecuteOnNokToBuild;
        }

        [Display(Name = "Execute Workflow on NOK to Build", GroupName = "Inputs")]
        public bool ExecuteOnNokToBuild {
            get => _executeOnNokToBuild;
            set => this.RaiseAndSetIfChanged(ref _executeOnNokToBuild, value);
        }

        /// <summary>
        /// The returned entity carries only the flag. Children are not set here.
        /// </summary>
        protected override DivorceSecondaryDataEntity InitializeModel() {
            return new DivorceSecondaryDataEntity {
                ExecuteOnNokToBuild = ExecuteOnNokToBuild
            };
        }
    }
}
