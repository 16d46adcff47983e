/*
 * Contract for a reactive updater. Observables report whether checking, updating or restarting is
 * allowed right now and how many updates are pending. Each observable is paired with its action,
 * and Create starts background polling.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RallaRex.Module.Updater
{
    public interface IUpdaterService
    {
        string Icon { get; }

        IObservable<int> NumberOfPendingUpdatesObservable { get; }

        void Create(CancellationToken token);
        IObservable<bool> CanCheckObservable { get; }
        Task Check();
      
        IObservable<bool> CanUpdateObservable { get; }
        Task Update();

        IObservable<bool> CanRestartObservable { get; }
        void Restart();
    }
}
