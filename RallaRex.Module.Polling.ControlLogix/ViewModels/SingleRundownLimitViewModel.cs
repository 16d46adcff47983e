/*
 * Edits a SingleRundownLimitEntity through BaseParentViewModel; its only setting of its own is
 * ExecuteOnNokToBuild, grouped under Inputs. The constructor takes the flag from the entity, and
 * InitializeModel puts it into a freshly built entity, so both places must change together when a
 * setting is added.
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
    public class SingleRundownLimitViewModel : BaseParentViewModel<SingleRundownLimitEntity>
    {
        private bool _executeOnNokToBuild;

        public SingleRundownLimitViewModel(
            ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            SingleRundownLimitEntity entity,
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
        /// Only ExecuteOnNokToBuild is carried over; every other member of the new entity keeps its
        /// initializer default.
        /// </summary>
        protected override SingleRundownLimitEntity InitializeModel() => new SingleRundownLimitEntity
        {
            ExecuteOnNokToBuild = this.ExecuteOnNokToBuild,
        };
    }
}
