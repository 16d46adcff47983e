/*
 * Returns the view or service wrapping factories for a given sequence of parent-of names.
 */
using System.Collections.Generic;
using RallaRex.Interfaces;

namespace RallaRex.Polling.Interfaces
{
    public interface IStrategyResolver
    {
        IReadOnlyList<IViewWrappingFactory> ResolveView(IEnumerable<string> parentOf);
        IReadOnlyList<IServiceWrappingFactory> ResolveService(IEnumerable<string> parentOf);
    }
}
