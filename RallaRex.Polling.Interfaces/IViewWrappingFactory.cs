/*
 * The view-side counterpart of IServiceWrappingFactory: it wraps an object into an
 * IPollingViewEntity, can generate a new identifier, and adds an Obsolete flag. The generic form
 * requires TEntity to be an IUniqueItem and narrows Wrap's return type to TViewModel.
 */
using System;
using System.Collections.Generic;

using RallaRex.Interfaces;

namespace RallaRex.Polling.Interfaces
{
    public interface IViewWrappingFactory
    {
        string Name { get; }
        bool Obsolete { get; }
        IEnumerable<string> ChildOf { get; }
        IEnumerable<string> ParentToo { get; }
        Type InputType { get; }
        Type OutputType { get; }

        IPollingViewEntity Wrap(object obj, bool generateNewIdentifier);
    }

    public interface IViewWrappingFactory<in TEntity, out TViewModel> : IViewWrappingFactory
        where TEntity : class, IUniqueItem
        where TViewModel : class, IPollingViewEntity<TEntity>
    {
        new TViewModel Wrap(TEntity obj, bool generateNewIdentifier);
        new TViewModel Wrap(object obj, bool generateNewIdentifier);
    }
}
