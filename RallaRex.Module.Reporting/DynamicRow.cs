/*
 * Wraps a caller-supplied dictionary as a dynamic object whose members are the dictionary's keys,
 * so rows with columns known only at runtime can be bound by name. Dynamic member access and the
 * string indexer all use the same dictionary, and writes raise PropertyChanged for that column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;

namespace RallaRex.Module.Reporting
{
	public class DynamicRow : DynamicObject, INotifyPropertyChanged
	{
		public DynamicRow(IDictionary<string, object> source)
		{
			// The dictionary is held by reference, so changes made to it directly show up here
			// without any notification.
			_data = source ?? throw new ArgumentNullException(nameof(source));
		}

		public override IEnumerable<string> GetDynamicMemberNames()
		{
			return _data.Keys;
		}

		public override bool TryGetMember(GetMemberBinder binder, out object result)
		{
			// Unknown names read as null, so dynamic reads never fail binding.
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
			get
			{
				return _data.TryGetValue(columnName, out var value) ? value : null;
			}

			set
			{
				if (_data.TryGetValue(columnName, out var internalValue))
				{
					// Reference equality on object, so two separately boxed equal values count as
					// a change and raise the event.
					if (internalValue == value)
					{
						return;
					}

					_data[columnName] = value;
				}
				else
				{
					_data.Add(columnName, value);
				}

				OnPropertyChanged(columnName);
			}
		}

		private void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private readonly IDictionary<string, object> _data;
	}
}
