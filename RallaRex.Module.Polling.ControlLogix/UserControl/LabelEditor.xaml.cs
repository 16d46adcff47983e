/*
 * WPF control that lists the printable labels known to the service locator and exposes the one
 * selected. The static constructor registers the Labels and SelectedItem dependency properties and
 * points DefaultStyleKey at this type, so its template comes from a style keyed by LabelEditor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using RallaRex.Interfaces;

namespace RallaRex.Module.Polling.ControlLogix.UserControl {
    public class LabelEditor : Control {

        #region Constructors

        static LabelEditor() {
            // The default list is one instance shared by all editors, but each constructor
            // replaces it with a local value.
            LabelsProperty = DependencyProperty.Register("Labels", typeof(IEnumerable<IPrintableLabel>), typeof(LabelEditor), new FrameworkPropertyMetadata(new List<IPrintableLabel>()));

            SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(IPrintableLabel), typeof(LabelEditor), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(LabelEditor), new FrameworkPropertyMetadata(typeof(LabelEditor)));

        }

        public LabelEditor() {
            // ServiceLocator.Current must be configured before an editor is built. The sorted list
            // is a snapshot, so labels registered later are not seen.
            var labels = ServiceLocator.Current.GetAllInstances<IPrintableLabel>();
            Labels = new List<IPrintableLabel>(labels.OrderBy(x => x.Name));
        }

        #endregion

        #region Properties

        public static readonly DependencyProperty LabelsProperty;

        public static readonly DependencyProperty SelectedItemProperty;

        public IEnumerable<IPrintableLabel> Labels {
            get => (IEnumerable<IPrintableLabel>)GetValue(LabelsProperty);
            set => SetValue(LabelsProperty, value);
        }

        public IPrintableLabel SelectedItem {
            get => (IPrintableLabel)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        #endregion

    }

}
