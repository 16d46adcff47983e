/*
 * Takes a snapshot of an object's property values keyed by property name; later changes to the
 * object are not reflected in the dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RallaRex.Module.Configuration
{
    public static class ObjectExtensionMethods
    {
        public static IDictionary<string, object> AsDictionary(
          this object source,
          BindingFlags bindingAttr = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance)
        {
            // The default flags include DeclaredOnly, so inherited properties are left out unless
            // the caller passes other flags.
            return source.GetType().GetProperties(bindingAttr).ToDictionary
            (
                propInfo => propInfo.Name,
                propInfo => propInfo.GetValue(source, null)
            );

        }
    }
}
