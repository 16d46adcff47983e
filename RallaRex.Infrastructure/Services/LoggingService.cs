using Serilog;
using System;
using System.IO;
using RallaRex.Interfaces;

namespace RallaRex.Infrastructure.Services
{
    /// <summary>
    /// The application log: a daily file per application under LogPath. The logger is also made
    /// Serilog's global logger, so Log.CloseAndFlush at exit flushes it.
    /// </summary>
    public class LoggingService : IDisposable
    {
        public static readonly LoggingService Instance = new LoggingService();

        public static string LogPath => ApplicationConstants.ApplicationLogDataPath;

        public ILogger DefaultLogger { get; }

        public LoggingService()
        {
            // The shell's menu opens this folder, so it exists even before the first entry.
            Directory.CreateDirectory(LogPath);

            this.DefaultLogger = new LoggerConfiguration()
                .MinimumLevel.Debug()
                .WriteTo.File(Path.Combine(LogPath, ApplicationConstants.AppName + "-.log"),
                    rollingInterval: RollingInterval.Day, shared: true)
                .CreateLogger();

            Log.Logger = this.DefaultLogger;
        }

        public void Dispose()
        {
            Log.CloseAndFlush();
        }
    }
}
