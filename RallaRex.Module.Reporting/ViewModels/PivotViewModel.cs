/*
 * Backs a pivot report screen. It holds the grand- and sub-total placement choices for rows and
 * columns and the chart type. On the first navigation it names itself after the report and loads
 * that report's parameter view into "ParameterRegion". Every ChartType value is published on the
 * event aggregator, including the initial one, so listeners for ChartTypeEnum can follow the
 * selection. The two totals collections list enum members for the position pickers to bind to.
 */
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using Prism.Regions;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace RallaRex.Module.Reporting.ViewModels
{
    public class PivotViewModel : ReactiveScreen
    {
        #region Fields

        private const string DefaultBaseTitle = "Pivot Report";

        #endregion

        #region Constructor

        public PivotViewModel(ILogger logger, IDialogService dialogService, IDesktopAlertService desktopAlertService,
            IReactiveEventAggregator eventAggregator)
            : base(DefaultBaseTitle, logger, dialogService, desktopAlertService)
        {
            if (eventAggregator == null) throw new ArgumentNullException(nameof(eventAggregator));

            // EnumDataSource.FromType yields one entry per member of the enum, for use as picker
            // items.
            ColumnTotalsCollection = EnumDataSource.FromType<ColumnTotalsPosition>();

            RowTotalsCollection = EnumDataSource.FromType<RowTotalsPosition>();

            // WhenAnyValue emits the current value as soon as it is subscribed. The default chart
            // type is therefore published during construction, before any user choice.
            this.WhenAnyValue(x => x.ChartType)
                .Subscribe(eventAggregator.Publish);
        }

        #endregion

        protected override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            // Later navigations keep the original title and parameter view.
            if (initialized) return Task.CompletedTask;


            var reportName = (string)navigationContext.Parameters["ReportName"];
            // The cast throws if the value is not a Type. A null value fails further down, at
            // parameterType.FullName.
            var parameterType = (Type)navigationContext.Parameters["ReportParameterType"];

            BaseTitle = $"{reportName} Pivot Report";

            // The parameter view is found by the type's full name, so it must be registered for
            // navigation under that exact name. For example, a type My.Params.Range is requested
            // as "My.Params.Range".
            RegionManager.RequestNavigate("ParameterRegion", new Uri(parameterType.FullName, UriKind.Relative));

            return Task.CompletedTask;
        }

        #region Column Collection Property

        public IEnumerable<EnumMemberViewModel> ColumnTotalsCollection { get; }

        /// <summary>
        /// This field and the three below hold the chosen positions. They start at each enum's
        /// default member.
        /// </summary>
        private ColumnTotalsPosition _columnGrandTotalPosition;

        public ColumnTotalsPosition ColumnGrandTotalPosition
        {
            get => _columnGrandTotalPosition;
            set => this.RaiseAndSetIfChanged(ref _columnGrandTotalPosition, value);
        }

        private ColumnTotalsPosition _columnSubTotalPosition;

        public ColumnTotalsPosition ColumnSubTotalPosition
        {
            get => _columnSubTotalPosition;
            set => this.RaiseAndSetIfChanged(ref _columnSubTotalPosition, value);
        }

        #endregion

        #region Row Collection Property

        public IEnumerable<EnumMemberViewModel> RowTotalsCollection { get; }

        private RowTotalsPosition _rowGrandTotalPosition;

        public RowTotalsPosition RowGrandTotalPosition
        {
            get => _rowGrandTotalPosition;
            set => this.RaiseAndSetIfChanged(ref _rowGrandTotalPosition, value);
        }

        private RowTotalsPosition _rowSubTotalPosition;

        public RowTotalsPosition RowSubTotalPosition
        {
            get => _rowSubTotalPosition;
            set => this.RaiseAndSetIfChanged(ref _rowSubTotalPosition,value);
        }

        #endregion

        #region Chart Property

        private ChartTypeEnum _chartType;

        public ChartTypeEnum ChartType
        {
            get => _chartType;
            set => this.RaiseAndSetIfChanged(ref _chartType, value);
        }

        #endregion
    }
}
