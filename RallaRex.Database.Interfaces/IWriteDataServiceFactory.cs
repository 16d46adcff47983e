/*
 * Defines a disposable factory that creates an IWriteDataService wrapper for an area name.
 */
using System;

namespace RallaRex.Database.Interfaces
{
    public interface IWriteDataServiceFactory : IDisposable
    {
        IWriteDataService CreateWrapper(string areaName);
    }
}
