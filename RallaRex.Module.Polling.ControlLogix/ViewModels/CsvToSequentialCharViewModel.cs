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
    /// Parent screen for CSV-to-sequential-characteristic settings; the child screens come from the
    /// factories handed to the base class, and this type adds no fields of its own.
    /// </summary>
    public class CsvToSequentialCharViewModel : BaseParentViewModel<CsvToSequentialCharEntity>
    {
        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="CsvToSequentialCharViewModel"/> class.</summary>
        /// <param name="logger">The logger.</param>
        /// <param name="copyPasteService">The copy Paste Service.</param>
        /// <param name="workflowService">The workflow service.</param>
        /// <param name="factories">The factories.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="generateNewIdentifier">if set to <c>true</c> [generate new identifier].</param>
        public CsvToSequentialCharViewModel(
            ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            CsvToSequentialCharEntity entity,
            bool generateNewIdentifier)
            : base(copyPasteService, workflowService, factories, entity, generateNewIdentifier)
        {
        }

        #endregion

        #region Methods


        /// <summary>
        /// Returns an empty entity because this parent holds no editable values of its own;
        /// anything set on it is supplied by the base class or its children.
        /// </summary>
        protected override CsvToSequentialCharEntity InitializeModel()
        {
            return new CsvToSequentialCharEntity()
            {
            };
        }

        #endregion
    }
}
