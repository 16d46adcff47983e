/*
 * Edits the directory and file of an ExportableFileEntity. The constructor copies both values from
 * the entity into properties that raise change notifications only when a value differs.
 * InitializeModel then builds a fresh entity from the current values.
 */
using Prism.Commands;
using RallaRex.Module.Polling.ControlLogix.UserControl;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;
using RallaRex.Interfaces;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Interfaces.Models;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using ReactiveUI;
using System.ComponentModel.DataAnnotations;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class ExportableFileViewModel : BaseViewModel<ExportableFileEntity>
    {
        #region Fields

        private string _directory;
        private IExportableFile _file;

        #endregion Fields

        #region Constructors

        public ExportableFileViewModel(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ExportableFileEntity entity,
            bool generateNewIdentifier)
            : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            // Values go through the setters, so a value that differs from the field's default
            // raises a change notification while the object is still being built.
            Directory = entity.Directory;
            File = entity.File;
        }

        #endregion Constructors

        #region Properties: Public

        [Display(Name = "Directory", GroupName = "Inputs")]
        public string Directory
        {
            get => _directory;
            set => this.RaiseAndSetIfChanged(ref _directory, value);
        }

        /// <summary>
        /// In Telerik's property grid, File is edited with the ExportableFileEditor control, and
        /// the value is bound through that control's SelectedItem property.
        /// </summary>
        [Display(Name = "File", GroupName = "Inputs")]
        [Editor(typeof(ExportableFileEditor),
            "SelectedItem")]
        public IExportableFile File
        {
            get => _file;
            set => this.RaiseAndSetIfChanged(ref _file, value);
        }

        #endregion Properties: Public

        #region Methods

        /// <summary>
        /// This method sets only Directory and File on the new entity.
        /// </summary>
        protected override ExportableFileEntity InitializeModel()
        {
            var model = new ExportableFileEntity()
            {
                Directory = Directory,
                File = File
            };

            return model;
        }

        #endregion Methods
    }
}
