/*
 * Selects the wrapping factories whose ChildOf names match any of the given parent names. It reads
 * all named view or service factory registrations from the Unity container on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RallaRex.Polling.Interfaces;
using Unity;

namespace RallaRex.Polling.Infrastructure
{
    public class StrategyResolver : IStrategyResolver
    {
        private readonly IUnityContainer _container;
        public StrategyResolver(IUnityContainer container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        public IReadOnlyList<IViewWrappingFactory> ResolveView(IEnumerable<string> parentOf)
        {
            // Keeps a factory if any name in parentOf appears in its ChildOf; an empty parentOf
            // always yields an empty list.
            return _container
                .ResolveAll<IViewWrappingFactory>()
                .Where(x => parentOf.Any(y => x.ChildOf.Contains(y)))
                .ToList();
        }

        public IReadOnlyList<IServiceWrappingFactory> ResolveService(IEnumerable<string> parentOf)
        {
            return _container
                .ResolveAll<IServiceWrappingFactory>()
                .Where(x => parentOf.Any(y => x.ChildOf.Contains(y)))
                .ToList();
        }
    }
}
