/*
 * Describes a factory that wraps an input object into an IPollingServiceEntity. It exposes a name,
 * the ChildOf and ParentToo name lists, and the input and output types. The generic form narrows
 * Wrap's result to TViewModel and adds a typed overload.
 */
using System;
using System.Collections.Generic;

using RallaRex.Interfaces;

namespace RallaRex.Polling.Interfaces
{
    public interface IServiceWrappingFactory
    {
        string Name { get; }
        IEnumerable<string> ChildOf { get; }
        IEnumerable<string> ParentToo { get; }
        Type InputType { get; }
        Type OutputType { get; }

        IPollingServiceEntity Wrap(object obj);
    }

    public interface IServiceWrappingFactory<in TEntity, out TViewModel> : IServiceWrappingFactory
        where TEntity : class
        where TViewModel : class, IPollingServiceEntity<TEntity>
    {
        new TViewModel Wrap(TEntity obj);
        new TViewModel Wrap(object obj);
    }
}
