/*
 * Code-behind whose constructor loads the prediction chart view's XAML layout.
 */
namespace RallaRex.Module.Prediction.Views
{
    public partial class PredictionChartView
    {
        public PredictionChartView()
        {
            InitializeComponent();
        }
    }
}
