/*
 * Flattens one or more objects into a single dynamic row whose member names are column names. Each
 * name maps to a list of DynamicColumn entries, so several objects exposing the same name share
 * one column. Reads return the first entry's value; writes update every entry and then raise
 * PropertyChanged. An object implementing IDynamicPivotColumn supplies its own columns through
 * Pivot() instead of reflection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Reflection;

namespace RallaRex.Module.Configuration
{
    public class DynamicRow : DynamicObject, INotifyPropertyChanged
    {
        /// <summary>
        /// The params array binds to the more specific ExtendRow(object[]) overload, so each
        /// argument is added as a separate object rather than the array itself.
        /// </summary>
        public DynamicRow(params object[] obj)
        {
            ExtendRow(obj);
        }

        public void ExtendRow(object obj)
        {
            if (obj is IDynamicPivotColumn pivotColumn)
            {
                foreach (var pivotProperty in pivotColumn.Pivot())
                {
                    AddColumn(pivotProperty.Key, pivotProperty.Value);
                }
            }
            else Initialize(obj);            

            // The object is recorded whether its columns came from Pivot() or from reflection.
            _objects.Add(obj);
        }

        public void ExtendRow(object[] obj)
        {
            foreach(var o in obj)
            {
                ExtendRow(o);
            }
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return _data.Keys;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            // Always reports success; an unknown name throws KeyNotFoundException from the
            // dictionary rather than returning false.
            result = this[binder.Name];
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            this[binder.Name] = value;
            return true;
        }

        public object this[string columnName]
        {
            // Lists are never empty because AddColumn creates one only when adding to it. If two
            // objects both expose "Name", reads return the value from the object added first.
            get => _data[columnName].FirstOrDefault()?.GetColumnValue;
            set
            {
                // Writes reach every object sharing the column, then one notification is raised
                // for the name.
                foreach (var dynamicColumn in _data[columnName])
                {
                    dynamicColumn.SetColumnValue(value);
                }

                OnPropertyChanged(columnName);
            }
        }

        readonly IDictionary<string, List<DynamicColumn>> _data = new Dictionary<string, List<DynamicColumn>>();
        readonly List<object> _objects = new List<object>();

        [Browsable(false)]
        public IReadOnlyList<object> Objects => _objects;

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        
        private void Initialize(object obj)
        {
            foreach (PropertyInfo pi in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Properties marked [Browsable(false)] or [IgnoreDataMember] get no column.
                if (pi.GetCustomAttributes<BrowsableAttribute>().Any(x => !x.Browsable) ||
                    pi.GetCustomAttributes<System.Runtime.Serialization.IgnoreDataMemberAttribute>().Any())
                {
                    continue;
                }

                var columnName = pi.Name;
                // ShortName beats Name, which beats the property name. Given [Display(Name = "Part
                // Type", ShortName = "Type")] the column is "Type"; with only Name set it stays
                // "Part Type".
                columnName = pi.GetCustomAttributes<System.ComponentModel.DataAnnotations.DisplayAttribute>().FirstOrDefault()?.Name
                    ?? columnName;

                columnName = pi.GetCustomAttributes<System.ComponentModel.DataAnnotations.DisplayAttribute>().FirstOrDefault()?.ShortName
                    ?? columnName;

                DynamicColumn dynamicColumn = new DynamicColumn(pi, obj);

                AddColumn(columnName, dynamicColumn);
            }
        }

        private void AddColumn(string displayName, DynamicColumn dynamicColumn)
        {
            // A repeated display name adds to the existing list instead of replacing it.
            if (!_data.TryGetValue(displayName, out var dynamicColumns))
            {
                dynamicColumns = new List<DynamicColumn>();
                _data.Add(displayName, dynamicColumns);
            }

            dynamicColumns.Add(dynamicColumn);
        }
    }
}
