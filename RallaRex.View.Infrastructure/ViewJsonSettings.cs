using System;
using RallaRex.Interfaces;
using RallaRex.View.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace RallaRex.View.Infrastructure
{
    /// <inheritdoc />
    public class ViewJsonSettings : IJsonSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewJsonSettings"/> class.
        /// </summary>
        /// <param name="resolver">The resolver.</param>
        /// <exception cref="System.ArgumentNullException">
        /// alertService
        /// or
        /// resolver
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// alertService
        /// or
        /// resolver
        /// </exception>
        public ViewJsonSettings(IDesktopAlertService alertService, IContractResolver resolver)
        {
            if (alertService == null)
            {
                throw new ArgumentNullException(nameof(alertService));
            }

            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }

            Default = new JsonSerializerSettings
            {
                ContractResolver = resolver,
                Error = (sender, args) =>
                {
                    alertService.AddDesktopAlert(args.ErrorContext.Error, true);
                    args.ErrorContext.Handled = true;
                },
                PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                TypeNameHandling = TypeNameHandling.Objects,
                SerializationBinder = new ApplicationTypesBinder()
            };
        }

        /// <summary>
        /// Gets the default.
        /// </summary>
        /// <value>
        /// The default.
        /// </value>
        public JsonSerializerSettings Default { get; }
    }
}
