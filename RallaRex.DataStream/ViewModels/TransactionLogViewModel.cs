/*
 * Screen titled Transaction Log that only hands its logger, dialog and alert services to the base
 * screen.
 */
using RallaRex.Interfaces;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using Serilog;

namespace RallaRex.DataStream.ViewModels
{
  public class TransactionLogViewModel : ReactiveScreen
  {
    public TransactionLogViewModel(
      ILogger logger,
      IDialogService dialogService, 
      IDesktopAlertService desktopAlertService) 
      : base("Transaction Log", logger, dialogService, desktopAlertService)
    {
    }
  }
}
