/*
 * Declares one operation, Pivot, returning DynamicColumn instances keyed by string.
 */
using System.Collections.Generic;

namespace RallaRex.Module.Configuration
{
    public interface IDynamicPivotColumn
    {
        Dictionary<string, DynamicColumn> Pivot();
    }
}
