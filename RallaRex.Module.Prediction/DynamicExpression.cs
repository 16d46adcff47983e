using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Data;

namespace RallaRex.Module.Prediction
{
  /// <summary>
  /// Builds the row type of a prediction at run time, one property per column, and the prediction
  /// service over it.
  /// </summary>
  public static class DynamicExpression
  {
    public static Type CreateClass(IEnumerable<DynamicProperty> properties)
    {
      return System.Linq.Dynamic.Core.DynamicClassFactory.CreateType(
        properties.Select(x => new System.Linq.Dynamic.Core.DynamicProperty(x.Name, x.Type)).ToList(), false);
    }

    public static Type CreateParentClass(Type rowType)
    {
      return typeof(PredictionService<>).MakeGenericType(rowType);
    }
  }
}
