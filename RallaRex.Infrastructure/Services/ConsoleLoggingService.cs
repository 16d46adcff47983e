/*
 * Creates a Serilog logger that writes Debug-level and higher events to the console, with a shared
 * Instance. Dispose flushes Serilog's static Log.
 */
using Serilog;
using System;

namespace RallaRex.Infrastructure.Services
{
    public class ConsoleLoggingService : IDisposable
    {
        public static readonly ConsoleLoggingService Instance = new ConsoleLoggingService();

        public ILogger DefaultLogger { get; }

        public ConsoleLoggingService()
        {
            this.DefaultLogger = new LoggerConfiguration()
                .MinimumLevel.Debug()
                .WriteTo.Console()
                .CreateLogger();
        }

        public void Dispose()
        {
            Log.CloseAndFlush();
        }
    }
}
