/*
 * Handles expander events by resizing the grid row holding the expander that raised them:
 * collapsing shrinks the row to its content, and expanding lets it share the leftover height with
 * other expanded rows.
 */
using System.Windows.Controls;
using Telerik.Windows;

namespace RallaRex.Module.Prediction.Views
{
    public partial class PredictionView
    {
        public PredictionView()
        {
            InitializeComponent();
        }

        private void RadExpander_OnCollapsed(object sender, RadRoutedEventArgs e)
        {
            // The attached row number of the event source indexes the row definitions.
            var row = Grid.GetRow((System.Windows.UIElement) e.Source);
            Grid.RowDefinitions[row].Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Auto);
        }

        private void RadExpander_OnExpanded(object sender, RadRoutedEventArgs e)
        {
            var conv = new System.Windows.GridLengthConverter();
            var row = Grid.GetRow((System.Windows.UIElement) e.Source);
            // Converting "*" yields one star, so equal shares.
            Grid.RowDefinitions[row].Height = (System.Windows.GridLength) conv.ConvertFrom("*");
        }
    }
}
