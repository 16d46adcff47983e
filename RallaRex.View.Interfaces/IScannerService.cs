/*
 * Contract for a scanner connection that starts with an address, port, parser and keep-alive
 * timings, exposing state changes, raw responses and parsed output as separate observables until
 * stopped or disposed.
 */
using System;
using RallaRex.Interfaces;
using RallaRex.View.Interfaces.Enums;

namespace RallaRex.View.Interfaces
{
  public interface IScannerService : IDisposable
  {
    IObservable<AsyncSocketState> StateObservable { get; }

    IObservable<string> ResponseObservable { get; }

    IObservable<string> ParseObservable { get; }

    IParser Parser { get; set; }

    void Start(string ipAddress, int portNumber, IParser parser, int keepAliveSeconds = 30, int keepAliveIntervalSeconds = 5);

    void Stop();
  }
}
