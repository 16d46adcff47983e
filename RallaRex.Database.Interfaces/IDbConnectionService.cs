/*
 * Exposes the current connection string, an observable of connection string values, and a method
 * that returns an IDbConnection.
 */
#region

using System;
using System.Data;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IDbConnectionService
    {
        string ConnectionString { get; }
        IObservable<string> ConnectionStringObservable { get; }
        IDbConnection Connect();
    }
}
