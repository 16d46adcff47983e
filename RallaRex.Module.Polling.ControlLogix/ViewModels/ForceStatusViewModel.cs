/*
 * Edits the single ForceStatusEnum value of a ForceStatusEntity. The constructor copies it from
 * the entity, the property raises a change notification when it changes, and InitializeModel
 * writes it into a new entity.
 */
using Prism.Commands;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;
using RallaRex.Interfaces;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Interfaces.Models;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using ReactiveUI;
using System.ComponentModel.DataAnnotations;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class ForceStatusViewModel : BaseViewModel<ForceStatusEntity>
    {
        #region Fields

        private ForceStatusEnum _forceStatus;

        #endregion Fields

        #region Constructors

        public ForceStatusViewModel(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ForceStatusEntity entity,
            bool generateNewIdentifier)
            : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            ForceStatus = entity.ForceStatus;
        }

        #endregion Constructors

        #region Properties: Public

        /// <summary>
        /// Shown as Status Conditional under Inputs, and any value of the enum is accepted without
        /// a check here.
        /// </summary>
        [Display(Name = "Status Conditional", GroupName = "Inputs")]
        public ForceStatusEnum ForceStatus
        {
            get => _forceStatus;
            set => this.RaiseAndSetIfChanged(ref _forceStatus, value);
        }

        #endregion Properties: Public

        #region Methods

        /// <summary>
        /// The new entity carries only the force status set here.
        /// </summary>
        protected override ForceStatusEntity InitializeModel()
        {
            var model = new ForceStatusEntity()
            {
                ForceStatus = ForceStatus
            };

            return model;
        }

        #endregion Methods
    }
}
