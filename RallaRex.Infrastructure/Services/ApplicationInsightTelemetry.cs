/*
 * A process-wide telemetry client bound to the active Application Insights configuration, so the
 * key and initializers set there apply to what it sends.
 */
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;
using RallaRex.Interfaces;
using System;

namespace RallaRex.Infrastructure.Services
{
    public class ApplicationInsightTelemetry : ITelemetryClient
    {
        public static ApplicationInsightTelemetry Instance { get; } = new ApplicationInsightTelemetry();

        public TelemetryClient Telemetry { get; }

        private ApplicationInsightTelemetry()
        {
            this.Telemetry = new TelemetryClient(TelemetryConfiguration.Active);
        }

        public void TrackPageView(Type type)
        {
            // The page name is the type's full name.
            this.Telemetry.TrackPageView(type.FullName);
        }
    }
}
