using System.Windows.Controls;

namespace RallaRex.Module.Prediction.Views
{
    /// <summary>
    /// Interaction logic for PredictionDataView.xaml
    /// </summary>
    public partial class PredictionDataView : UserControl
    {
        /// <summary>
        /// Builds the visual tree declared in the matching XAML; the view holds no logic of its
        /// own.
        /// </summary>
        public PredictionDataView()
        {
            InitializeComponent();
        }
    }
}
