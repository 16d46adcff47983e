using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using RallaRex.Interfaces.Models;
using RallaRex.Polling.Interfaces.Models;

namespace RallaRex.Polling.Interfaces
{
    /// <summary>
    /// Service-side workflow that runs work and reports changes to observers.
    /// </summary>
    public interface IPollingServiceEntity : IEntity
    {
        /// <summary>
        /// The argument is untyped; each implementation decides what it accepts.
        /// </summary>
        Task<ServiceResponse> Execute(object arg);

        IObservable<IEntity> DataChangedObservable { get; }
        IList<IPollingServiceEntity> Children { get; }
    }

    /// <summary>
    /// Typed form, used as the constraint of the service wrapping factories.
    /// </summary>
    public interface IPollingServiceEntity<out T> : IPollingServiceEntity
    {
    }
}
