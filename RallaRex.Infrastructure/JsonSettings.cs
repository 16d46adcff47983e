/*
 * Builds one shared set of Json.NET serializer settings around an injected contract resolver.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using RallaRex.Interfaces;
using System;

namespace RallaRex.Infrastructure
{
    public class JsonSettings : IJsonSettings
    {
        public JsonSettings(IContractResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }

            // Objects carry $id/$ref and $type metadata, so shared references and concrete types
            // survive a round trip, with type names going through ApplicationTypesBinder.
            this.Default = new JsonSerializerSettings
            {
                ContractResolver = resolver,
                Error = delegate (object sender, ErrorEventArgs args)
                {
                    // Marking every error handled makes Json.NET skip the failing member and
                    // continue instead of throwing.
                    args.ErrorContext.Handled = true;
                },
                PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                TypeNameHandling = TypeNameHandling.Objects,
                SerializationBinder = new ApplicationTypesBinder()
            };
        }

        public JsonSerializerSettings Default { get; }
    }
}
