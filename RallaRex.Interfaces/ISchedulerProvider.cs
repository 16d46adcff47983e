/*
 * Supplies three Rx schedulers: the main thread, an event loop and a background scheduler.
 */
using System.Reactive.Concurrency;

namespace RallaRex.Interfaces
{
	public interface ISchedulerProvider
	{
		IScheduler MainThread { get; }
		IScheduler EventLoop { get; }
		IScheduler Background { get; }
	}	
}
