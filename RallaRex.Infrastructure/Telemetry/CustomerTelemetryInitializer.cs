/*
 * A telemetry initializer that tags every telemetry item with a customerGuid global property.
 */
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;
using System;

namespace RallaRex.Infrastructure.Telemetry
{
    public class CustomerTelemetryInitializer : ITelemetryInitializer
    {
        private readonly string _customerGuid;

        public CustomerTelemetryInitializer(string customerGuid)
        {
            // Whitespace-only ids are rejected too and reported as ArgumentNullException, which is
            // why ApplicationInsights.Initialize filters blanks first.
            if (string.IsNullOrWhiteSpace(customerGuid))
            {
                throw new ArgumentNullException(nameof(customerGuid));
            }

            this._customerGuid = customerGuid;
        }

        public void Initialize(ITelemetry telemetry)
        {
            telemetry.Context.GlobalProperties.Add("customerGuid", this._customerGuid);
        }
    }
}
