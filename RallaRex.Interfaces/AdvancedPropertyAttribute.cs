/*
 * Marks properties only, per AttributeUsage, with a fixed true or false flag that readers of the
 * attribute get from IsAdvancedProperty.
 */
using System;
namespace RallaRex.Interfaces
{
    [AttributeUsage(AttributeTargets.Property)]
    public class AdvancedPropertyAttribute : Attribute
    {
        public bool IsAdvancedProperty { get; }

        public AdvancedPropertyAttribute(bool isAdvancedProperty)
        {
            this.IsAdvancedProperty = isAdvancedProperty;
        }
    }
}
