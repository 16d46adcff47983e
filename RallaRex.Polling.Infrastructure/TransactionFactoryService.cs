/*
 * Creates Transaction objects and hands push-enabled ones a callback that feeds a single subject.
 * One pipeline writes each transaction to dbo.TransactionLog, logging and dropping failures. A
 * second pipeline collects them in one-second batches and sends each batch to the hub.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Newtonsoft.Json;
using RallaRex.Database.Interfaces;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using RallaRex.Polling.Interfaces;
using Serilog;
using Transaction = RallaRex.Interfaces.Models.Transaction;

namespace RallaRex.Polling.Infrastructure
{
    /// <summary>
    /// Transaction Service
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [UsedImplicitly]
    public class TransactionFactoryService : ITransactionFactoryService, IDisposable
    {
        private readonly ILogger _logger;
        private readonly IHubClient _hubClient;
        private readonly IGenericDataAccess _dataAccess;
        private readonly IDisposable _transactionDisposable;
        
        public TransactionFactoryService(ILogger logger, IHubClient hubClient, IGenericDataAccess dataAccess)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _hubClient = hubClient ?? throw new ArgumentNullException(nameof(hubClient));
            _dataAccess = dataAccess ?? throw new ArgumentNullException(nameof(dataAccess));
            // Store is called as soon as each transaction arrives, and Concat only orders the
            // completions. Catch turns a failed insert into an empty sequence, so one error does
            // not end the stream.
            _subject                
                .Select(x => Store(x).ToObservable(TaskPoolScheduler.Default)
                    .Catch<Unit, Exception>(e =>
                    {
                        _logger.Error(e, "Error Storing Transaction.");
                        return Observable.Empty<Unit>();
                    }))
                .Concat()
                .Subscribe();


            // A constant key gives one open group that closes one second after its first item.
            // Transactions arriving 0.2s, 0.5s and 0.9s after a first one go out as a single batch
            // of four.
            _transactionDisposable = _subject
                .GroupByUntil(_ => true, o => Observable.Timer(TimeSpan.FromSeconds(1)))
                .SelectMany(x => x.ToList())
                .Select(Transaction)
                .Subscribe(
                    _ => { },
                    exception => _logger.Error(exception, "Unhandled Transaction Exception"),
                    () => _logger.Warning("Transactions completed but the stream of data did not unless dispose was called.")
                );
        }


        private async Task Store(Transaction transaction)
        {
            // Only the nested Transactions collection becomes Json, and the other fields get their
            // own columns.
            var json = JsonConvert.SerializeObject(transaction.Transactions);

            await _dataAccess.ExecuteAsync(
                "INSERT INTO dbo.TransactionLog ([Timestamp], Header, [Type], [Path], Duration, Value, Json) VALUES (@Timestamp, @Header, @Type, @Path, @Duration, @Value, @Json)",
                new
                {
                    transaction.Timestamp,
                    transaction.Header,
                    transaction.Type,
                    transaction.Path,
                    transaction.Duration,
                    Value = transaction.Value?.ToString() ?? string.Empty,
                    Json = json
                },
                CommandType.Text);
        }


        private readonly Subject<Transaction> _subject = new Subject<Transaction>();
        public Transaction CreateTransaction(string ipAddress,  string path, bool push)
        {
            // With push false, no callback from this service is attached, so neither pipeline sees
            // the transaction.
            Action<Transaction> action = push ? Transaction : (Action<Transaction>) null;
            return new Transaction(ipAddress, path, action);
        }

        

        private void Transaction(Transaction transaction)
        {
            _subject.OnNext(transaction);
        }

        private Unit Transaction(IEnumerable<Transaction> transactions)
        {
            try
            {
                // Hub errors are logged and swallowed, so a failed send does not end the batching
                // subscription.
                _hubClient.Invoke("PollingHub", "Transaction", transactions);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Error Invoking Transactions.");
            }
            return Unit.Default;
        }
        public void Dispose()
        {
            _logger.Information("Disposing Transaction Factory Service...");
            // Disposing the subject drops its observers, and any OnNext after this throws
            // ObjectDisposedException.
            _transactionDisposable?.Dispose();
            _subject?.Dispose();
        }
    }
}
