// Stand-in for Telerik UI for WPF: pivot grid, field list and the local pivot data provider.
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telerik.Pivot.Core
{
    /// <summary>Pivot data over an in-memory sequence.</summary>
    public partial class LocalDataSourceProvider : INotifyPropertyChanged
    {
        private IEnumerable _itemsSource;

        public event PropertyChangedEventHandler PropertyChanged;

        public IEnumerable ItemsSource
        {
            get => this._itemsSource;
            set
            {
                this._itemsSource = value;
                this.Refresh();
            }
        }

        /// <summary>Tells the controls showing this provider to read its items again.</summary>
        public void Refresh()
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.ItemsSource)));
        }
    }

    /// <summary>Pivot data for a chart.</summary>
    public partial class PivotChartViewModel
    {
        public LocalDataSourceProvider DataProvider { get; set; }
    }
}

namespace Telerik.Windows.Controls
{
    using Telerik.Pivot.Core;

    /// <summary>Where column totals show.</summary>
    public enum ColumnTotalsPosition
    {
        Left,
        Right,
        None,
    }

    /// <summary>Where row totals show.</summary>
    public enum RowTotalsPosition
    {
        Top,
        Bottom,
        None,
    }

    /// <summary>A pivot grid: lists the provider's items.</summary>
    public partial class RadPivotGrid : DataGrid
    {
        public static readonly DependencyProperty DataProviderProperty = DependencyProperty.Register(
            nameof(DataProvider), typeof(LocalDataSourceProvider), typeof(RadPivotGrid),
            new PropertyMetadata(null, OnDataProviderChanged));

        public RadPivotGrid()
        {
            this.IsReadOnly = true;
        }

        public LocalDataSourceProvider DataProvider
        {
            get => (LocalDataSourceProvider)this.GetValue(DataProviderProperty);
            set => this.SetValue(DataProviderProperty, value);
        }

        private static void OnDataProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Shows the provider's items, following its later ItemsSource changes.
            ((RadPivotGrid)d).SetBinding(ItemsSourceProperty, new Binding(nameof(LocalDataSourceProvider.ItemsSource)) { Source = e.NewValue });
        }
    }

    /// <summary>The field list of a pivot grid.</summary>
    public partial class RadPivotFieldList : Control
    {
    }

    /// <summary>Settings of the pivot grid.</summary>
    public static partial class RadPivotGridSettingsProvider
    {
    }
}
