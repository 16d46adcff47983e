/*
 * Supplies a default Newtonsoft.Json serializer settings object.
 */
using Newtonsoft.Json;

namespace RallaRex.Interfaces
{
	public interface IJsonSettings
	{
		JsonSerializerSettings Default { get; }
	}
}
