/*
 * Shows a Telerik report chosen through navigation. The report type name, title and zoom mode
 * arrive as navigation parameters. The type name is placed on a TypeReportSource, which is passed
 * through a ReportConnectionStringManager built from the connection service's string. The source
 * that manager returns is what the viewer binds to. Unlike the other screens, this setup reruns on
 * every navigation, not only the first.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Interfaces;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using Prism.Regions;
using ReactiveUI;
using Serilog;
using System;
using System.Threading.Tasks;
using Telerik.Reporting;
using Telerik.ReportViewer.Wpf;

namespace RallaRex.Module.Reporting.ViewModels
{
    public class ReportViewModel : ReactiveScreen
    {
        #region Fields

        private readonly ReportConnectionStringManager _reportConnectionStringManager;

        #endregion

        public ReportViewModel(IDbConnectionService connectionService, ILogger logger,
            IDialogService dialogService, IDesktopAlertService desktopAlertService)
            : base("Report Viewer", logger, dialogService, desktopAlertService)
        {
            if (connectionService == null) throw new ArgumentNullException(nameof(connectionService));

            LayoutRounding = false;
            // The connection string is read once here, so a later change on the service is not
            // seen by this view model.
            _reportConnectionStringManager = new ReportConnectionStringManager(connectionService.ConnectionString);
        }

        #region Properties

        /// <summary>
        /// One instance is reused, and its TypeName is overwritten on each navigation.
        /// </summary>
        public TypeReportSource TypeReportSource { get; } = new TypeReportSource();

        private ReportSource _reportSource;

        public ReportSource ReportSource
        {
            get => _reportSource;
            set => this.RaiseAndSetIfChanged(ref _reportSource, value);
        }

        private ZoomMode _zoomMode;

        public ZoomMode ZoomMode
        {
            get => _zoomMode;
            set => this.RaiseAndSetIfChanged(ref _zoomMode, value);
        }
        #endregion

        protected override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            // The "as" cast gives null for a missing title, which produces the title " Report".
            var reportTitle = navigationContext.Parameters["ReportTitle"] as string;

            BaseTitle = $"{reportTitle} Report";

            // This direct cast throws if "ReportZoomMode" is missing or not a ZoomMode.
            ZoomMode = (ZoomMode)navigationContext.Parameters["ReportZoomMode"];

            var report = navigationContext.Parameters["ReportSource"] as string;

            TypeReportSource.TypeName = report;

            // RaiseAndSetIfChanged notifies the viewer only when the returned source differs from
            // the current one.
            ReportSource = _reportConnectionStringManager.UpdateReportSource(TypeReportSource);

            return Task.CompletedTask;
        }
    }
}
