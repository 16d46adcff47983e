/*
 * Edits a LabelEntity's printer address, printer port and label, while the parent base class wraps
 * its children and offers Add entries for them. The constructor copies the three values after the
 * base class has built the children, and InitializeModel writes them into a new entity.
 */
using Prism.Commands;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;
using RallaRex.Interfaces;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Interfaces.Models;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using System.Collections.Generic;
using ReactiveUI;
using System.ComponentModel.DataAnnotations;
using Telerik.Windows.Controls.Data.PropertyGrid;
using RallaRex.Module.Polling.ControlLogix.UserControl;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class LabelViewModel : BaseParentViewModel<LabelEntity>
    {
        #region Fields

        private string _printerIpAddress;
        private int _printerPort;
        private IPrintableLabel _label;

        #endregion Fields

        #region Constructors

        public LabelViewModel(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            LabelEntity entity,
            bool generateNewIdentifier)
            : base(copyPasteService, workflowService, factories, entity, generateNewIdentifier)
        {
            PrinterIpAddress = entity.PrinterIpAddress;
            PrinterPort = entity.PrinterPort;
            Label = entity.Label;
        }

        #endregion Constructors

        #region Properties: Public

        /// <summary>
        /// The address is a plain string, and no format check is made here.
        /// </summary>
        [Display(Name = "Printer IP Address", GroupName = "Inputs")]
        public string PrinterIpAddress
        {
            get => _printerIpAddress;
            set => this.RaiseAndSetIfChanged(ref _printerIpAddress, value);
        }

        /// <summary>
        /// The port is an int with no range check, so values outside 0 to 65535 are kept as
        /// entered.
        /// </summary>
        [Display(Name = "Printer Port", GroupName = "Inputs")]
        public int PrinterPort
        {
            get => _printerPort;
            set => this.RaiseAndSetIfChanged(ref _printerPort, value);
        }

        /// <summary>
        /// In Telerik's property grid, Label is edited with the LabelEditor control, and the value
        /// is bound through that control's SelectedItem property.
        /// </summary>
        [Display(Name = "Label", GroupName = "Inputs")]
        [Editor(typeof(LabelEditor),
            "SelectedItem")]
        public IPrintableLabel Label
        {
            get => _label;
            set => this.RaiseAndSetIfChanged(ref _label, value);
        }

        #endregion Properties: Public

        #region Methods

        /// <summary>
        /// Only the printer address, port and label are set on the new entity.
        /// </summary>
        protected override LabelEntity InitializeModel()
        {
            var model = new LabelEntity()
            {
                PrinterIpAddress = PrinterIpAddress,
                PrinterPort = PrinterPort,
                Label = Label
            };

            return model;
        }

        #endregion Methods
    }
}
