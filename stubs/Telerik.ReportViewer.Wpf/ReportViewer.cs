// Stand-in for the Telerik report viewer for WPF: holds the report source and zoom mode, shows the report's name.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Telerik.Reporting;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.ReportViewer.Wpf")]

namespace Telerik.ReportViewer.Wpf
{
    /// <summary>How the report page is scaled.</summary>
    public enum ZoomMode
    {
        PageWidth,
        Percent,
    }

    /// <summary>A report viewer; shows the name of the report it was given.</summary>
    public partial class ReportViewer : Control
    {
        public static readonly DependencyProperty ReportSourceProperty = DependencyProperty.Register(
            nameof(ReportSource), typeof(ReportSource), typeof(ReportViewer), new PropertyMetadata(null, OnReportSourceChanged));

        public static readonly DependencyProperty ZoomModeProperty = DependencyProperty.Register(
            nameof(ZoomMode), typeof(ZoomMode), typeof(ReportViewer), new PropertyMetadata(ZoomMode.Percent));

        private readonly TextBlock _text = new TextBlock { Margin = new Thickness(8) };

        public ReportViewer()
        {
            var host = new FrameworkElementFactory(typeof(ContentPresenter));
            host.SetValue(ContentPresenter.ContentProperty, this._text);
            this.Template = new ControlTemplate(typeof(ReportViewer)) { VisualTree = host };
        }

        public ReportSource ReportSource
        {
            get => (ReportSource)this.GetValue(ReportSourceProperty);
            set => this.SetValue(ReportSourceProperty, value);
        }

        public ZoomMode ZoomMode
        {
            get => (ZoomMode)this.GetValue(ZoomModeProperty);
            set => this.SetValue(ZoomModeProperty, value);
        }

        /// <summary>
        /// Telerik's viewer renders and pages the report; this stub only shows the text of the
        /// source's ToString.
        /// </summary>
        private static void OnReportSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ReportViewer)d)._text.Text = e.NewValue?.ToString() ?? string.Empty;
        }
    }
}
