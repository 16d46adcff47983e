namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    #region Usings

    using RallaRex.Polling.ControlLogix.Infrastructure.Models;
    using RallaRex.Polling.Interfaces;

    using RallaRex.View.Interfaces;

    using System.Collections.Generic;

    using Serilog;
    #endregion

    /// <summary>
    /// Parent screen for press result settings; its child screens come from the factories passed to
    /// the base class, and the logger parameter goes unused.
    /// </summary>
    public class PressDataViewModel : BaseParentViewModel<PressDataEntity>
    {
        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="PressDataViewModel"/> class.</summary>
        /// <param name="logger">The logger.</param>
        /// <param name="copyPasteService">The copy Paste Service.</param>
        /// <param name="workflowService">The workflow service.</param>
        /// <param name="factories">The factories.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="generateNewIdentifier">if set to <c>true</c> [generate new identifier].</param>
        public PressDataViewModel(
            ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            PressDataEntity entity,
            bool generateNewIdentifier)
            : base(copyPasteService, workflowService, factories, entity, generateNewIdentifier)
        {
        }

        #endregion

        #region Methods



        /// <summary>
        /// Returns an empty entity since this parent has no editable fields; the press tag settings
        /// live on the child value screens.
        /// </summary>
        protected override PressDataEntity InitializeModel()
        {
            return new PressDataEntity()
            {
            };
        }

        #endregion
    }
}
