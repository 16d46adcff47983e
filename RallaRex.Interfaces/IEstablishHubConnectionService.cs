/*
 * Contract that connects to hubs, given a server and a failover server, and reports the outcome as
 * an observable bool.
 */
using System;

namespace RallaRex.Interfaces
{
	public interface IEstablishHubConnectionService
	{
		IObservable<bool> EstablishConnections(string server, string failoverServer);
	}
}
