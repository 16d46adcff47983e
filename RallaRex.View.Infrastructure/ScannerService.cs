/*
 * Wraps an IAsyncSocket and passes on its state and raw response streams, adding a third stream of
 * parsed responses. Start stores the parser and then starts the socket. Stop and Dispose pass
 * straight to the socket. The parsed stream reads the current parser on each response, so a parser
 * set later applies from then on. While no parser is set, responses are dropped.
 */
using System;
using RallaRex.Interfaces;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Enums;
using ReactiveUI;
using Serilog;
using System.Reactive.Linq;

namespace RallaRex.View.Infrastructure
{
    public class ScannerService : ReactiveObject, IScannerService, IDisposable
    {
        /// <summary>
        /// The logger
        /// </summary>
        private readonly ILogger _logger;
        private readonly IAsyncSocket _socket;

        private IParser _parser;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScannerService"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="socket">The socket.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        public ScannerService(ILogger logger, IAsyncSocket socket)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _socket = socket ?? throw new ArgumentNullException(nameof(socket));

            StateObservable = _socket.StateObservable;
            ResponseObservable = _socket.ResponseObservable;
            // Skip(1) drops the first value of the response stream. When the socket is
            // AsyncSocketService, that stream comes from WhenAnyValue, which first replays the
            // current response rather than a newly received one.
            ParseObservable = Parse(ResponseObservable.Skip(1));
        }

        public IObservable<AsyncSocketState> StateObservable { get; }

        public IObservable<string> ResponseObservable { get; }
        public IObservable<string> ParseObservable { get; }

        public IParser Parser {
            get => _parser;
            set => this.RaiseAndSetIfChanged(ref _parser, value);
        }

        private IObservable<string> Parse(IObservable<string> observable)
        {
            // Observable.Create gives each subscriber its own subscription to the response stream.
            // Disposing the outer subscription disposes that inner one.
            return Observable.Create<string>(o =>
                observable.Subscribe(x =>
                {
                    // Responses that arrive before a parser is set are discarded, not queued for
                    // later parsing.
                    if(_parser == null)
                    {
                        return;
                    }

                    try
                    {
                        var parsedValue = _parser.Parse(x);
                        o.OnNext(parsedValue);
                    }
                    catch
                    {
                        // Any parser exception becomes an empty string, so the stream keeps
                        // running instead of ending with OnError. Downstream, an empty value
                        // therefore stands for a failed parse.
                        o.OnNext(string.Empty);
                    }
                }, o.OnError, o.OnCompleted)
                );
        }

        public void Start(string ipAddress, int portNumber, IParser parser, int keepAliveSeconds = 30, int keepAliveIntervalSeconds = 5)
        {
            _logger.Information($"Starting Scanner Service Socket.");

            // The parser is set before the socket starts, so responses from the new connection are
            // parsed with it.
            Parser = parser;

            _socket.StartSocket(ipAddress, portNumber, keepAliveSeconds, keepAliveIntervalSeconds);
        }

        public void Stop()
        {
            _logger.Information($"Stopping Scanner Service Socket.");

            _socket.StopSocket();
        }

        public void Dispose()
        {
            _logger.Information($"Disposing Scanner Service Socket.");

            ((IDisposable)_socket).Dispose();
        }
    }
}
