/*
 * Defines a screen view model titled Dry Cycle Scheduler that only passes its logger, dialog and
 * alert services to the ReactiveScreen base and adds no state or commands of its own.
 */
using DynamicData;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using RallaRex.Interfaces;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Scheduler.ViewModels
{
    public class DryCycleSchedulerViewModel : ReactiveScreen
    {
        public DryCycleSchedulerViewModel(ILogger logger, IDialogService dialogService, IDesktopAlertService desktopAlertService) : base("Dry Cycle Scheduler", logger, dialogService, desktopAlertService)
        {
        }

    }
}
