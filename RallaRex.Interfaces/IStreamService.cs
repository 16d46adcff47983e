/*
 * Exposes a stream as an observable; the out modifier makes T covariant.
 */
using System;

namespace RallaRex.Interfaces
{
	public interface IStreamService<out T>
	{
		IObservable<T> StreamObservable { get; }
	}
}
