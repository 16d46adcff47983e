/*
 * Pairs a reflected property with one instance so a grid column can read and write that instance's
 * value.
 */
using System.Reflection;

namespace RallaRex.Module.Configuration
{
    public class DynamicColumn
    {
        public DynamicColumn(PropertyInfo propertyInfo, object o)
        {
            PropertyInfo = propertyInfo;
            Object = o;
        }

        public PropertyInfo PropertyInfo { get; }

        public object Object { get; }

        /// <summary>
        /// Calls the getter on every read, so it always returns the instance's current value.
        /// </summary>
        public object GetColumnValue => PropertyInfo.GetValue(Object);

        public void SetColumnValue(object value)
        {
            PropertyInfo.SetValue(Object, value);
        }        
    }
}
