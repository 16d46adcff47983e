/*
 * Declares how connection entities are added, deleted, saved or restored, and how their view
 * models are published as a sorted, Guid-keyed change stream.
 */
using System;
using DynamicData;
using RallaRex.Interfaces.Models;
using RallaRex.Module.Connection.ViewModels;

namespace RallaRex.Module.Connection
{
    public interface IConnectionCacheService
    {
        void Add();

        void Delete(Guid identifier);

        void Cancel(ConnectionEntity entity);

        void Save(ConnectionEntity entity);

        IObservable<ISortedChangeSet<ConnectionEntityViewModel, Guid>> CacheObservable { get; }
    }
}
