/*
 * A Prism module that registers the report manager and the views that can be navigated to, then
 * builds the Reports menu once the container is ready. RegisterTypes runs before OnInitialized, so
 * OnInitialized can resolve the singleton IReportManager together with IMenuService and
 * IWindowManager. OnInitialized lets ReportManager add the reports it finds by reflection, adds
 * three view-model screens, and uses three helpers for the dynamic, pivot and heatmap entries.
 * Each helper wraps a navigation to a fixed view in DocumentsRegion in a DelegateCommand, with
 * NavigationParameters for that view to read. ModuleDependency names ConnectionModule as a module
 * this one depends on.
 */
using RallaRex.Database.Interfaces.Enums;
using RallaRex.Module.Connection;
using RallaRex.Module.Reporting.ViewModels;
using RallaRex.Module.Reporting.Views;
using RallaRex.View.Infrastructure;
using RallaRex.View.Interfaces;
using Prism.Commands;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Serilog;
using Telerik.Reporting;
using Telerik.ReportViewer.Wpf;

namespace RallaRex.Module.Reporting
{
    [ModuleDependency("ConnectionModule")]
    public class ReportingModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Register ReportManager as a singleton that any component can resolve
            containerRegistry.RegisterSingleton<IReportManager, ReportManager>();

            // Register Views that can be navigated to.
            containerRegistry.RegisterForNavigation<AreaDetailParameterView>();
            containerRegistry.RegisterForNavigation<AreaDetailView>();
            containerRegistry.RegisterForNavigation<CollectedImageDetailView>();
            containerRegistry.RegisterForNavigation<CorrelationReportView>();
            containerRegistry.RegisterForNavigation<DynamicReportView>();
            containerRegistry.RegisterForNavigation<HeatmapView>();
            containerRegistry.RegisterForNavigation<PivotView>();
            containerRegistry.RegisterForNavigation<PolarPlotGraphView>();
            containerRegistry.RegisterForNavigation<PolarPlotCorrelatedView>();
            containerRegistry.RegisterForNavigation<PolarPlotView>();
            containerRegistry.RegisterForNavigation<ProductivityView>();
            containerRegistry.RegisterForNavigation<QualityParameterView>();
            // ReportView is the target of every menu entry that ReportManager.Initialize adds.
            containerRegistry.RegisterForNavigation<ReportView>();
            containerRegistry.RegisterForNavigation<RejectMetricsParameterView>();
            containerRegistry.RegisterForNavigation<TimestampParameterView>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // This resolves the singleton registered above, and its Initialize adds the
            // reflection-discovered report entries.
            var reportManager = containerProvider.Resolve<IReportManager>();
            reportManager.Initialize();

            var menuService = containerProvider.Resolve<IMenuService>();
            var windowManager = containerProvider.Resolve<IWindowManager>();
            
            // These entries are added as screens keyed by view model type, unlike the
            // command-based entries below.
            menuService.AddMenuScreen<PolarPlotViewModel>("Reports.Polar Plots","6");
            menuService.AddMenuScreen<PolarPlotCorrelatedViewModel>("Reports.Correlated Polar Plots","6");
            menuService.AddMenuScreen<CorrelationReportViewModel>("Reports.Correlation Report","6");

            // Both dynamic reports open DynamicReportView. Only the parameter view type and the
            // result view type passed as Type objects tell them apart.
            DynamicReport<AreaDetailParameterView, AreaDetailView>("Area History", windowManager, menuService);
            DynamicReport<TimestampParameterView, CollectedImageDetailView>("Collected Image History", windowManager,menuService);            
            // Pivot reports need only a parameter view type; PivotView is always the target.
            DynamicPivotReport<QualityParameterView>("Quality Metrics", windowManager, menuService);
            DynamicPivotReport<RejectMetricsParameterView>("Reject Metrics", windowManager, menuService);

            // One entry per heatmap kind, named as HeatmapEnum describes it.
            HeatmapReport("Blocked Heatmap", HeatmapEnum.BlockedHeatmap, windowManager, menuService);
            HeatmapReport("Starved Heatmap", HeatmapEnum.StarvedHeatmap, windowManager, menuService);
            HeatmapReport("Cycle Efficiency Heatmap", HeatmapEnum.CycleTimeHeatmap, windowManager, menuService);
            HeatmapReport("Downtime Heatmap", HeatmapEnum.DowntimeHeatmap, windowManager, menuService);
        }

        /// <summary>
        /// Builds a menu item that opens HeatmapView in DocumentsRegion; HeatmapViewModel reads the
        /// kind from the "Heatmap" parameter.
        /// </summary>
        private static void HeatmapReport(string reportName, HeatmapEnum heatmap, IWindowManager windowManager,
            IMenuService menuService)
        {
            // The enum value captured for this call is the only parameter, so each of the four
            // entries opens the same view with a different kind.
            var action = new DelegateCommand(() => windowManager.ViewNavigation<HeatmapView>("DocumentsRegion",
                new NavigationParameters
                {
                    {"Heatmap", heatmap}
                })
            );

            // Example: "Blocked Heatmap" becomes the menu path "Reports.Heatmap.Blocked Heatmap".
            menuService.AddMenuItem($"Reports.Heatmap.{reportName}","6", action);
        }

        /// <summary>
        /// Adds a menu entry under "Reports.Pivot Table" that opens PivotView, passing the report
        /// name and typeof(TParameterType).
        /// </summary>
        private static void DynamicPivotReport<TParameterType>(string reportName, IWindowManager windowManager, IMenuService menuService)
        {
            var action = new DelegateCommand(() => windowManager.ViewNavigation<PivotView>("DocumentsRegion",
                new NavigationParameters
                {
                    {"ReportName", reportName},
                    {"ReportParameterType",typeof(TParameterType)}
                })
            );

            menuService.AddMenuItem($"Reports.Pivot Table.{reportName}","6", action);
        }

        /// <summary>
        /// Adds a menu entry under "Reports.Dynamic" that opens DynamicReportView, passing the
        /// report name and both generic types as Type values.
        /// </summary>
        private static void DynamicReport<TParameterType, TReportType>(string reportName, IWindowManager windowManager,
            IMenuService menuService)
        {
            var action = new DelegateCommand(() => windowManager.ViewNavigation<DynamicReportView>("DocumentsRegion",
                new NavigationParameters
                {
                    {"ReportName", reportName},
                    {"ReportParameterType", typeof(TParameterType)},
                    {"ReportType", typeof(TReportType)}
                })
            );

            menuService.AddMenuItem($"Reports.Dynamic.{reportName}","6", action);
        }
    }
}
