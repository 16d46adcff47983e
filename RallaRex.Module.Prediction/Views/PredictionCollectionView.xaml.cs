/*
 * Code-behind whose constructor loads the prediction collection view's XAML layout.
 */
namespace RallaRex.Module.Prediction.Views
{
    public partial class PredictionCollectionView
    {
        public PredictionCollectionView()
        {
            InitializeComponent();
        }
    }
}
