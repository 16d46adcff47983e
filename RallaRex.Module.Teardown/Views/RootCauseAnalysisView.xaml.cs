using System.Windows;
using System.Windows.Controls;

using RallaRex.Module.Teardown.ViewModels;

namespace RallaRex.Module.Teardown.Views
{
    public partial class RootCauseAnalysisView : UserControl
    {
        public RootCauseAnalysisView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A tree's selected item cannot be bound two-way, so the selection is handed to the view model here.
        /// </summary>
        private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (this.DataContext is RootCauseAnalysisViewModel viewModel)
            {
                viewModel.SelectedViewModel = e.NewValue as RootCauseViewModel;
            }
        }
    }
}
