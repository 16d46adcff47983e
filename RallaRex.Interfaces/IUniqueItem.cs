/*
 * Tree node contract with identifier, name and auto-start flag, linked to a parent and a mutable
 * list of children.
 */
using System.Collections.Generic;

namespace RallaRex.Interfaces
{
	public interface IUniqueItem
	{
		string Identifier { get; set; }

		string Name { get; set; }

		bool AutoStart { get; set; }

		IUniqueItem Parent { get; set; }

		IList<IUniqueItem> Children { get; set; }
	}
}
