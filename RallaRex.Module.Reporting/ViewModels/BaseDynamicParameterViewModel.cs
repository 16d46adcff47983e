using System;
using System.Collections.Generic;
using RallaRex.View.Interfaces;
using Prism.Regions;
using Serilog;

namespace RallaRex.Module.Reporting.ViewModels
{
    /// <summary>
    /// Base of the parameter views shown in ParameterRegion. The subclass sets CanExecuteObservable
    /// in its constructor; navigation hands it to the hosting DynamicReportViewModel, whose run
    /// command it enables.
    /// </summary>
    public abstract class BaseDynamicParameterViewModel : BaseDynamicViewModel
    {
        protected BaseDynamicParameterViewModel(ILogger logger, IDesktopAlertService alertService)
            : base(logger, alertService)
        {
        }

        public abstract IObservable<Tuple<bool, IDictionary<string, object>>> CanExecuteObservable { get; }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            var reportViewModel = (DynamicReportViewModel)navigationContext.Parameters[DynamicReportParameters.ReportViewModel];
            reportViewModel.ReportParameterObservable = CanExecuteObservable;

            base.OnNavigatedTo(navigationContext);
        }
    }
}
