/*
 * Contract for a socket that is started with an address, port and keep-alive timings, then
 * publishes received text and state changes as observables until stopped or disposed.
 */
using System;
using RallaRex.View.Interfaces.Enums;

namespace RallaRex.View.Interfaces
{
  public interface IAsyncSocket : IDisposable
  {
    IObservable<string> ResponseObservable { get; }

    IObservable<AsyncSocketState> StateObservable { get; }

    void StartSocket(string remoteIpAddress, int port, int keepAliveSeconds = 30, int keepAliveIntervalSeconds = 5);

    void StopSocket();
  }
}
