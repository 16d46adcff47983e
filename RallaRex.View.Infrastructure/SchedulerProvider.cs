/*
 * Supplies three Rx schedulers: MainThread on the dispatcher passed in, EventLoop on one dedicated
 * thread per provider instance, and Background on the shared task pool.
 */
using System.Reactive.Concurrency;
using System.Windows.Threading;
using RallaRex.Interfaces;

namespace RallaRex.View.Infrastructure
{
    /// <summary>
    /// MainThread runs on the application's dispatcher.
    /// </summary>
    public class SchedulerProvider : ISchedulerProvider
    {
        public SchedulerProvider(Dispatcher dispatcher)
        {
            MainThread = new DispatcherScheduler(dispatcher);
        }

        public IScheduler MainThread { get; }

        public IScheduler EventLoop { get; } = new EventLoopScheduler();

        public IScheduler Background { get; } = TaskPoolScheduler.Default;
    }
}
