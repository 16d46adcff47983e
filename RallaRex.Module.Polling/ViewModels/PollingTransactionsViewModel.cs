/*
 * Shows a rolling list of transactions pushed by the transaction service, trimmed from the oldest
 * end while keeping the user's selected row. Each Transactions notification goes through
 * OnTransaction, and the subscription ends with the screen's CompositeDisposable.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using RallaRex.Infrastructure;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using RallaRex.Module.Polling.Interfaces;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using ReactiveUI;
using ReactiveUI.Legacy;
using Serilog;

namespace RallaRex.Module.Polling.ViewModels
{
    public class PollingTransactionsViewModel : ReactiveScreen
    {
        private Transaction _selectedItem;
        private ReactiveList<Transaction> _collection = new ReactiveList<Transaction>();

        public PollingTransactionsViewModel(IPollingTransactionService transactionService, ILogger logger, IDialogService dialogService, IDesktopAlertService desktopAlertService) 
            : base("Transactions", logger, dialogService, desktopAlertService)
        {
            if (transactionService == null) 
                throw new ArgumentNullException(nameof(transactionService));

            transactionService.Transactions
                .Subscribe(OnTransaction)
                .DisposeWith(CompositeDisposable);
        }

        private void OnTransaction(Transaction x)
        {
            // The check runs before the add, so the list grows to 1001 items and then stays there:
            // at 1001 one item is removed and one added.
            if (Collection.Count > 1000)
            {
                var i = 0;
                // Only the first item is compared with the selection; if it is selected, the
                // second item is removed instead, so a selected oldest row stays at the front
                // while newer rows are dropped behind it.
                if (Collection[i] == SelectedItem)
                {
                    i++;
                }

                Collection.RemoveAt(i);
            }

            Collection.Add(x);
        }

        public Transaction SelectedItem { get => _selectedItem; set => this.RaiseAndSetIfChanged(ref _selectedItem, value); }
        public ReactiveList<Transaction> Collection { get => _collection; set => this.RaiseAndSetIfChanged(ref _collection, value); }
    }   
}
