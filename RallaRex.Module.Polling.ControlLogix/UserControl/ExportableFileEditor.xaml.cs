/*
 * Collects every IExportableFile registered with the service locator when the control is built and
 * sorts them by Name into a new list exposed as Files. SelectedItem carries the user's choice
 * two-way, and the look comes from a theme style keyed to the type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RallaRex.Interfaces;

namespace RallaRex.Module.Polling.ControlLogix.UserControl
{
    public class ExportableFileEditor : Control
    {
        public static readonly DependencyProperty FilesProperty =
            DependencyProperty.Register(
                nameof(Files),
                typeof(IEnumerable<IExportableFile>),
                typeof(ExportableFileEditor),
                new FrameworkPropertyMetadata(new List<IExportableFile>()));

        /// <summary>
        /// Null until something is picked; two-way by default, so a plain binding writes the chosen
        /// file back.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(
                nameof(SelectedItem),
                typeof(IExportableFile),
                typeof(ExportableFileEditor),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static ExportableFileEditor()
        {
            // Points the style lookup at this type; without it the base Control key applies and
            // this control's own template is not used.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ExportableFileEditor), new FrameworkPropertyMetadata(typeof(ExportableFileEditor)));
        }

        public ExportableFileEditor()
        {
            var files = CommonServiceLocator.ServiceLocator.Current.GetAllInstances<IExportableFile>();

            // The sorted copy is a snapshot: implementations registered after this point do not
            // appear in Files.
            this.Files = new List<IExportableFile>(files.OrderBy(x => x.Name));
        }

        public IEnumerable<IExportableFile> Files
        {
            get => (IEnumerable<IExportableFile>)this.GetValue(FilesProperty);
            set => this.SetValue(FilesProperty, value);
        }

        public IExportableFile SelectedItem
        {
            get => (IExportableFile)this.GetValue(SelectedItemProperty);
            set => this.SetValue(SelectedItemProperty, value);
        }
    }
}
