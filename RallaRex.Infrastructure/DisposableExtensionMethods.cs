/*
 * Adds a disposable to a CompositeDisposable so it is disposed together with the composite.
 */
using System;
using System.Reactive.Disposables;

namespace RallaRex.Infrastructure
{
    public static class DisposableExtensionMethods
    {
        public static void DisposeWith(this IDisposable disposable, CompositeDisposable compositeDisposable)
        {
            compositeDisposable.Add(disposable);
        }
    }
}
