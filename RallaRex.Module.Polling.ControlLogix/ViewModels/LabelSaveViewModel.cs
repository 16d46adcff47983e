/*
 * Edits the image extension, delay and path of a LabelSaveEntity. The constructor copies the three
 * values from the entity into change-notifying properties, and InitializeModel writes them into a
 * new entity.
 */
using System.ComponentModel.DataAnnotations;
using RallaRex.Interfaces.Enums;
using System.IO;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.View.Interfaces;
using RallaRex.Polling.Interfaces;
using ReactiveUI;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    /// <summary>
    /// This class derives from BaseViewModel directly, so it gets none of the factory-driven Add
    /// entries or child wrapping that the parent base class adds.
    /// </summary>
    public class LabelSaveViewModel : BaseViewModel<LabelSaveEntity>
    {
        #region Fields

        private ImageExtensionEnum _imageExt;
        private short _imageDelay;
        private string _imagePath;

        #endregion Fields

        #region Constructors

        public LabelSaveViewModel(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            LabelSaveEntity entity,
            bool generateNewIdentifier)
            : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            ImageExt = entity.ImageExt;
            ImageDelay = entity.ImageDelay;
            ImagePath = entity.ImagePath;
        }

        #endregion Constructors

        #region Properties: Public

        [Display(Name = "Image Extension", GroupName = "Inputs")]
        public ImageExtensionEnum ImageExt
        {
            get => _imageExt;
            set => this.RaiseAndSetIfChanged(ref _imageExt, value);
        }

        /// <summary>
        /// ImageDelay is a short, so its type limits it to -32768 through 32767, and no check here
        /// rejects negative values.
        /// </summary>
        [Display(Name = "Image Delay", GroupName = "Inputs")]
        public short ImageDelay
        {
            get => _imageDelay;
            set => this.RaiseAndSetIfChanged(ref _imageDelay, value);
        }

        /// <summary>
        /// The path is kept as free text, and nothing here checks that it exists.
        /// </summary>
        [Display(Name = "Image Path", GroupName = "Inputs")]
        public string ImagePath
        {
            get => _imagePath;
            set => this.RaiseAndSetIfChanged(ref _imagePath, value);
        }

        #endregion Properties: Public

        #region Methods

        /// <summary>
        /// The new entity gets exactly the three values above.
        /// </summary>
        protected override LabelSaveEntity InitializeModel()
        {
            var model = new LabelSaveEntity()
            {
                ImageExt = ImageExt,
                ImageDelay = ImageDelay,
                ImagePath = ImagePath,
            };

            return model;
        }

        #endregion Methods
    }
}
