/*
 * Hosts a report chosen by navigation: it reads the report name, parameter type and report type,
 * shows the parameter view in ParameterRegion, and once the parameters are valid lets the report
 * view be shown in ReportRegion. The views in both regions receive this object as ReportViewModel.
 * Whatever is assigned to ReportParameterObservable decides, through its latest tuple, both the
 * current parameter dictionary and whether the report command may run.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RallaRex.Infrastructure;
using RallaRex.Interfaces;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using Prism.Regions;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Reporting.ViewModels
{
    public interface IDynamicReportViewModel
    {

    }

    public class DynamicReportViewModel : ReactiveScreen, IDynamicReportViewModel
	{
		#region Private Fields
	
		private Type _reportParameterType;
		private Type _reportType;

        private readonly ObservableAsPropertyHelper<IDictionary<string, object>> _reportParameterDictionaryPropertyHelper;
        /// <summary>
        /// Starts as a single (false, null) tuple, so the report command is disabled and
        /// ReportParameterDictionary is null until another observable is assigned.
        /// </summary>
        private IObservable<Tuple<bool, IDictionary<string, object>>> _reportParameterObservable = Observable.Return(new Tuple<bool, IDictionary<string, object>>(false, null));
		/// <summary>
		/// Defaults to true, so the parameter state alone gates the report command unless another
		/// source is assigned.
		/// </summary>
		private IObservable<bool> _reportObservable = Observable.Return(true);
		#endregion

		public DynamicReportViewModel(ILogger logger, IDialogService dialogService, IDesktopAlertService desktopAlertService) : base("Dynamic Report", logger, dialogService, desktopAlertService)
        {
            // WhenAnyObservable follows whichever observable is currently assigned, so replacing
            // ReportParameterObservable switches the dictionary source to it.
            this
                .WhenAnyObservable(x => x.ReportParameterObservable)
                .Select(x => x.Item2)
                .ToProperty(this, model => model.ReportParameterDictionary, out _reportParameterDictionaryPropertyHelper)
                .DisposeWith(CompositeDisposable);
            
            NavigateReportCommand = ReactiveCommand.Create<Type>(type =>
            {
	            if (null == type) return;
	            var viewName = type.FullName;
                var parameters = new NavigationParameters
                {
                    {"ReportViewModel", this},
                    {"ReportParameterDictionary",ReportParameterDictionary}
                };

	            // The view is addressed by the type's full name; nothing is navigated if
	            // RegionManager is null.
	            RegionManager?.RequestNavigate("ReportRegion", new Uri(viewName, UriKind.Relative), parameters);
            },
                this.WhenAnyObservable(x => x.ReportParameterObservable, x => x.ReportObservable, 
                    (tuple, b) => tuple.Item1 && b));

            NavigateParameterCommand = ReactiveCommand.Create<Type>(type =>
            {
	            if (null == type) return;
	            var viewName = type.FullName;
	            var parameters = new NavigationParameters
	            {
		            { "ReportViewModel", this }
	            };
	            RegionManager?.RequestNavigate("ParameterRegion", new Uri(viewName, UriKind.Relative), parameters);
            });
            
            // Each ReportParameterType change, including the initial null that the command
            // ignores, loads the matching parameter view.
            this.WhenAnyValue(x => x.ReportParameterType)
                .InvokeCommand(NavigateParameterCommand)
                .DisposeWith(CompositeDisposable);
        }

        public ReactiveCommand<Type, Unit> NavigateReportCommand { get; }

        public ReactiveCommand<Type, Unit> NavigateParameterCommand { get; }

        protected override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
		{
			BaseTitle = (string)navigationContext.Parameters["ReportName"];
			ReportParameterType = (Type)navigationContext.Parameters["ReportParameterType"];
			ReportType = (Type)navigationContext.Parameters["ReportType"];
			return Task.CompletedTask;
		}

		public Type ReportParameterType
		{
			get => _reportParameterType;
			set => this.RaiseAndSetIfChanged(ref _reportParameterType, value);
		}
		public Type ReportType
		{
			get => _reportType;
			set => this.RaiseAndSetIfChanged(ref _reportType, value);
		}
		public IDictionary<string, object> ReportParameterDictionary => _reportParameterDictionaryPropertyHelper?.Value;
		public IObservable<Tuple<bool, IDictionary<string, object>>> ReportParameterObservable
		{
			get => _reportParameterObservable;
			set => this.RaiseAndSetIfChanged(ref _reportParameterObservable, value);
		}
		public IObservable<bool> ReportObservable
		{
			get => _reportObservable;
			set => this.RaiseAndSetIfChanged(ref _reportObservable, value);
		}
	}
}
