/*
 * Code-behind whose constructor loads the prediction aggregate view's XAML layout.
 */
namespace RallaRex.Module.Prediction.Views
{
    public partial class PredictionAggregateView
    {
        public PredictionAggregateView()
        {
            InitializeComponent();
        }
    }
}
