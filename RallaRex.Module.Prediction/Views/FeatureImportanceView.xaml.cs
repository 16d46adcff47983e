/*
 * Code-behind whose constructor loads the feature importance view's XAML layout.
 */
namespace RallaRex.Module.Prediction.Views
{
    public partial class FeatureImportanceView
    {
        public FeatureImportanceView()
        {
            InitializeComponent();
        }
    }
}
