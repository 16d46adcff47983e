/*
 * An immutable value that pairs a ResponseEnum with an optional payload. The one-argument
 * constructor leaves Payload null, as does default(ServiceResponse), which also holds the enum's
 * zero value.
 */
using RallaRex.Interfaces.Enums;

namespace RallaRex.Polling.Interfaces.Models
{
    public struct ServiceResponse
    {
        public ResponseEnum Response { get; }
        public object Payload { get; }
        public ServiceResponse(ResponseEnum response)
        {
            Response = response;
            Payload = null;
        }

        public ServiceResponse(ResponseEnum response, object payload)
        {
            Response = response;
            Payload = payload;
        }
    }
}
