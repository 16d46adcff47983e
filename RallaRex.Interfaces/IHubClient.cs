/*
 * Disposable hub client contract. It creates hub proxies, starts with one or two connection
 * settings and raises an event when the connection changes. It invokes hub methods synchronously
 * or asynchronously and can be stopped.
 */
using System;
using System.Threading.Tasks;

namespace RallaRex.Interfaces
{
	public interface IHubClient : IDisposable
	{
		event EventHandler ConnectionChangingEventHandler;
		void CreateHubProxy(string hubName);
		/// <summary>
		/// The generic overload exposes one named hub event as an observable of T.
		/// </summary>
		IObservable<T> CreateHubProxy<T>(string hubName, string eventName);
		IObservable<bool> Start(IHubConnectionSettings primaryConnectionSettings);
		IObservable<bool> Start(IHubConnectionSettings primaryConnectionSettings, IHubConnectionSettings secondaryConnectionSettings);
		bool Connected { get; }
		void Stop();
		void Invoke(string hubName, string methodName, params object[] args);
		Task InvokeAsync(string hubName, string methodName, params object[] args);
	}
}
