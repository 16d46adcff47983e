/*
 * Base view model that gets items from a subclass's Loading task and puts them into a Telerik
 * local pivot data source, which it shares with a pivot chart view model. LoadCommand can run only
 * while the subclass's CanLoad observable yields true, and IsLoading follows its execution.
 * Chart-type events from the event aggregator refresh the data source.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces;
using RallaRex.Infrastructure;
using RallaRex.Infrastructure.Services;
using ReactiveUI;
using Telerik.Pivot.Core;

namespace RallaRex.Module.Reporting.ViewModels
{
    public abstract class BasePivotViewModel<TModel> : ReactiveObject
    {
        private readonly ObservableAsPropertyHelper<bool> _isLoadingPropertyHelper;

        protected abstract Task<IEnumerable<TModel>> Loading();

        protected BasePivotViewModel(IPivotAware pivotAware, IReactiveEventAggregator eventAggregator)
        {
            // A non-null pivotAware whose SupportsPivot is false gets the same
            // ArgumentNullException as null.
            if (pivotAware == null || !pivotAware.SupportsPivot)
            {
                throw new ArgumentNullException(nameof(pivotAware));
            }

            if (eventAggregator == null)
            {
                throw new ArgumentNullException(nameof(eventAggregator));
            }

            DataSourceProvider = new LocalDataSourceProvider();
            PivotChartViewModel = new PivotChartViewModel
            {
                DataProvider = DataSourceProvider,
            };

            // WhenAnyObservable follows whatever observable CanLoad holds, so when a subclass
            // assigns CanLoad later, the command's availability switches to that observable.
            LoadCommand = ReactiveCommand.CreateFromTask(Load, this.WhenAnyObservable(x => x.CanLoad));
            _isLoadingPropertyHelper = LoadCommand
                .IsExecuting
                .ToProperty(this, x => x.IsLoading);

            // The chart type in the event is ignored, and each event only refreshes the shared
            // data source.
            RefreshCommand = ReactiveCommand.Create<ChartTypeEnum>(x => DataSourceProvider.Refresh());
            eventAggregator
                .GetEvent<ChartTypeEnum>()
                .InvokeCommand(RefreshCommand);
        }

        /// <summary>
        /// Starts as false, so loading stays disabled until a subclass assigns its own CanLoad.
        /// </summary>
        private IObservable<bool> _canLoad = Observable.Return(false);
        public ReactiveCommand<ChartTypeEnum, Unit> RefreshCommand { get; }
        public ReactiveCommand<Unit, Unit> LoadCommand { get; }

        protected IObservable<bool> CanLoad
        {
            get => _canLoad;
            set => this.RaiseAndSetIfChanged(ref _canLoad, value);
        }

        private async Task Load()
        {
            var loading = await Loading();
            DataSourceProvider.ItemsSource = loading;
        }

        public PivotChartViewModel PivotChartViewModel { get; }

        public LocalDataSourceProvider DataSourceProvider { get; }

        public bool IsLoading => _isLoadingPropertyHelper.Value;
    }
}
