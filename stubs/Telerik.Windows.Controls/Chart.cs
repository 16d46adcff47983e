// Stand-in for Telerik UI for WPF: chart view types and image export of elements.
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>Base of the charts.</summary>
    public partial class RadChartBase : Control
    {
    }

    /// <summary>Describes the series made for the items of a series provider.</summary>
    public partial class ChartSeriesDescriptor : DependencyObject
    {
    }

    /// <summary>Makes chart series from a source.</summary>
    public partial class ChartSeriesProvider : DependencyObject
    {
    }

    /// <summary>Picks the descriptor for an item of a series provider.</summary>
    public partial class ChartSeriesDescriptorSelector : DependencyObject
    {
        public virtual ChartSeriesDescriptor SelectDescriptor(ChartSeriesProvider provider, object context)
        {
            return null;
        }
    }
}

namespace Telerik.Windows.Media.Imaging
{
    /// <summary>Exports elements as images.</summary>
    public static partial class ExportExtensions
    {
        /// <summary>Renders the element as shown and saves it to the stream with the encoder.</summary>
        public static void ExportToImage(this FrameworkElement element, Stream stream, BitmapEncoder encoder)
        {
            var size = new Size(element.ActualWidth, element.ActualHeight);
            if (size.Width <= 0 || size.Height <= 0)
            {
                element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                size = element.DesiredSize;
                element.Arrange(new Rect(size));
            }

            var bitmap = new RenderTargetBitmap(
                (int)System.Math.Max(1, System.Math.Ceiling(size.Width)),
                (int)System.Math.Max(1, System.Math.Ceiling(size.Height)),
                96,
                96,
                PixelFormats.Pbgra32);
            bitmap.Render(element);
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(stream);
        }
    }
}
