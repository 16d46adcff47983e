/*
 * Wraps an ExecuteSqlCommandValueEntity for editing: the constructor loads its SqlCommand into a
 * notifying property, the property grid edits that property through SqlCommandEditor, and
 * InitializeModel builds a fresh entity from the current value.
 */
using RallaRex.Interfaces;
using RallaRex.Module.Polling.ControlLogix.UserControl;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using ReactiveUI;
using System.ComponentModel.DataAnnotations;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class ExecuteSqlCommandValueViewModel : BaseViewModel<ExecuteSqlCommandValueEntity>
    {
        #region Fields

        private ISqlCommand _sqlCommand;

        #endregion

        #region Ctors

        public ExecuteSqlCommandValueViewModel(
            RallaRex.View.Interfaces.ICopyPasteService copyPasteService,
            RallaRex.Polling.Interfaces.IPollingViewService workflowService,
            ExecuteSqlCommandValueEntity entity,
            bool generateNewIdentifier) :
            base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            // Assigned through the setter, so a non-null command raises a change notification
            // during construction; entity must not be null because its member is read directly.
            SqlCommand = entity.SqlCommand;
        }

        #endregion

        #region Properties

        [Display(Name = "SQL Command", GroupName = "Input")]
        [Editor(typeof(SqlCommandEditor), "SelectedItem")]
        public ISqlCommand SqlCommand
        {
            get => _sqlCommand;
            set => this.RaiseAndSetIfChanged(ref _sqlCommand, value);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Counterpart to the constructor: any member added to the entity must be read there and
        /// written here, or it is lost when the entity is rebuilt from this view model.
        /// </summary>
        protected override ExecuteSqlCommandValueEntity InitializeModel()
        {
            return new ExecuteSqlCommandValueEntity
            {
                SqlCommand = SqlCommand
            };
        }

        #endregion
    }
}
