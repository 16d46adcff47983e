using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace RallaRex.Interfaces
{
	/// <summary>
	/// Binds embedded type names only to types within the application's namespaces.
	/// </summary>
	public sealed class ApplicationTypesBinder : DefaultSerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			var type = base.BindToType(assemblyName, typeName);
			if (type.Namespace == null || !type.Namespace.StartsWith("RallaRex", StringComparison.Ordinal))
			{
				throw new JsonSerializationException($"Type '{typeName}' is not permitted.");
			}

			return type;
		}
	}
}
