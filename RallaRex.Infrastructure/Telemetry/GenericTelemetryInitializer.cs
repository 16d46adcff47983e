/*
 * Stamps every telemetry item with the app version and name, the OS caption, the per-process
 * session id and the Windows account name. These values come from ApplicationConstants and the
 * ApplicationInsights static fields.
 */
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;
using RallaRex.Interfaces;

namespace RallaRex.Infrastructure.Telemetry
{
    public class GenericTelemetryInitializer : ITelemetryInitializer
    {
        public void Initialize(ITelemetry telemetry)
        {
            telemetry.Context.Component.Version = ApplicationConstants.Version;
            telemetry.Context.Cloud.RoleName = ApplicationConstants.AppName;
            telemetry.Context.Device.OperatingSystem = ApplicationInsights.OperatingSystemVersion;

            telemetry.Context.Session.Id = ApplicationInsights.SessionId;

            // The same account name fills all three user fields.
            telemetry.Context.User.Id = ApplicationInsights.UserId;
            telemetry.Context.User.AccountId = ApplicationInsights.UserId;
            telemetry.Context.User.AuthenticatedUserId = ApplicationInsights.UserId;
        }
    }
}
