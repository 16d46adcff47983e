/*
 * Builds one shared set of Json.NET settings around the injected contract resolver and exposes it
 * through Default.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using RallaRex.Infrastructure;
using RallaRex.Interfaces;

namespace RallaRex.Polling.Infrastructure
{
    [UsedImplicitly]
    public class PollingJsonSettings : IJsonSettings
    {
        public PollingJsonSettings(IContractResolver resolver)
        {
            // The error handler marks every error as handled, so Json.NET carries on past the
            // failing item instead of throwing; objects carry reference ids and type names, and
            // type names go through the binder.
            Default = new JsonSerializerSettings
            {
                ContractResolver = resolver,
                Converters = new List<JsonConverter>
                {
                    new DoubleConverter()
                },
                Error = (sender, args) => { args.ErrorContext.Handled = true; },
                PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                TypeNameHandling = TypeNameHandling.Objects,
                SerializationBinder = new ApplicationTypesBinder()
            };
        }

        /// <inheritdoc />
        public JsonSerializerSettings Default { get; }
    }
}
