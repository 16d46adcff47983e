// Stand-in for Telerik UI for WPF: data helpers (enum lists, dynamic properties, item property info).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Telerik.Windows.Data
{
    /// <summary>Describes a property of the items of a data control.</summary>
    public partial class ItemPropertyInfo
    {
        public ItemPropertyInfo(object descriptor)
        {
            this.Descriptor = descriptor;
        }

        /// <summary>The property's PropertyDescriptor (null for dynamic members).</summary>
        public object Descriptor { get; }
    }

    /// <summary>One member of an enum, for pickers.</summary>
    public partial class EnumMemberViewModel
    {
        public EnumMemberViewModel(object value, string displayName)
        {
            this.Value = value;
            this.DisplayName = displayName;
        }

        public object Value { get; }

        public string DisplayName { get; }

        public override string ToString()
        {
            return this.DisplayName;
        }
    }

    /// <summary>Lists the members of an enum.</summary>
    public static partial class EnumDataSource
    {
        /// <summary>One entry per browsable member, named by [Display] or [Description] when present.</summary>
        public static IEnumerable<EnumMemberViewModel> FromType<TEnum>()
        {
            Type type = typeof(TEnum);
            return type.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.GetCustomAttribute<BrowsableAttribute>()?.Browsable != false)
                .Select(f => new EnumMemberViewModel(
                    f.GetValue(null),
                    f.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? f.GetCustomAttribute<DescriptionAttribute>()?.Description ?? f.Name))
                .ToList();
        }
    }

    /// <summary>A property of a class made at run time: its name and type.</summary>
    public partial class DynamicProperty
    {
        public DynamicProperty(string name, Type type)
        {
            this.Name = name ?? throw new ArgumentNullException(nameof(name));
            this.Type = type ?? throw new ArgumentNullException(nameof(type));
        }

        public string Name { get; }

        public Type Type { get; }
    }
}
