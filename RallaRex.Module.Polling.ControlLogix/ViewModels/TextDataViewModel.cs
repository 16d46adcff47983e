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
    /// Parent screen grouping text value settings; the child screens are built by the factories
    /// given to the base class, and the logger parameter is accepted but not used.
    /// </summary>
    public class TextDataViewModel : BaseParentViewModel<TextDataEntity>
    {
        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="TextDataViewModel"/> class.</summary>
        /// <param name="logger">The logger.</param>
        /// <param name="copyPasteService">The copy Paste Service.</param>
        /// <param name="workflowService">The workflow service.</param>
        /// <param name="factories">The factories.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="generateNewIdentifier">if set to <c>true</c> [generate new identifier].</param>
        public TextDataViewModel(
            ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            TextDataEntity entity,
            bool generateNewIdentifier)
            : base(copyPasteService, workflowService, factories, entity, generateNewIdentifier)
        {
        }

        #endregion

        #region Methods


        /// <summary>
        /// Returns an empty entity since the parent carries no editable fields; adding a property
        /// to this screen means setting it here as well.
        /// </summary>
        protected override TextDataEntity InitializeModel()
        {
            return new TextDataEntity()
            {
            };
        }

        #endregion
    }
}
