/*
 * Edits a press-limit parent entity. The base class receives the view-wrapping factories and the
 * entity. The one editable value, ExecuteOnNokToBuild, is copied in by the constructor and written
 * back by InitializeModel.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class PressLimitViewModel : BaseParentViewModel<PressLimitEntity>
    {
        public PressLimitViewModel(
            ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            PressLimitEntity entity,
            bool generateNewIdentifier)
            : base(copyPasteService, workflowService, factories, entity, generateNewIdentifier)
        {
            // Assigning through the property raises change notification, so the grid starts with
            // the entity's stored value.
            ExecuteOnNokToBuild = entity.ExecuteOnNokToBuild;
        }

        #region Inputs

        private bool _executeOnNokToBuild;

        [Display(Name = "Execute Workflow on NOK to Build", GroupName = "Inputs")]
        public bool ExecuteOnNokToBuild
        {
            get => _executeOnNokToBuild;
            set => this.RaiseAndSetIfChanged(ref _executeOnNokToBuild, value);
        }
        
        #endregion

        /// <summary>
        /// Only ExecuteOnNokToBuild is set here, so any other member of PressLimitEntity keeps its
        /// default in the new instance.
        /// </summary>
        protected override PressLimitEntity InitializeModel() => new PressLimitEntity
        {
            ExecuteOnNokToBuild = ExecuteOnNokToBuild
        };
    }
}
