/*
 * Sets up Application Insights once per process. The static constructor reads the instrumentation
 * key from the TelemetryKey app setting, registers the generic initializer and reads the OS
 * caption. The static fields hold the session and user values that the initializer stamps on
 * telemetry.
 */
using Microsoft.ApplicationInsights.Extensibility;
using RallaRex.Infrastructure.Telemetry;
using System;
using System.Configuration;
using System.Management;
using System.Security.Principal;

namespace RallaRex.Infrastructure
{
    // ReSharper disable InconsistentNaming
    public static class ApplicationInsights
    // ReSharper restore InconsistentNaming
    {
        static ApplicationInsights()
        {
            TelemetryConfiguration.Active.InstrumentationKey = ConfigurationManager.AppSettings["TelemetryKey"];
            TelemetryConfiguration.Active.TelemetryInitializers.Add(new GenericTelemetryInitializer());

            try
            {
                // Only the first WMI row's Caption is used. Any failure is swallowed, so
                // OperatingSystemVersion keeps the empty string its field initializer set before
                // this body ran.
                var mos = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");
                foreach (var mo in mos.Get())
                {
                    OperatingSystemVersion = mo["Caption"].ToString();
                    break;
                }
            }
                // ReSharper disable once EmptyGeneralCatchClause
            catch { }
        }

        public static readonly string OperatingSystemVersion = string.Empty;

        public static readonly string SessionId = DateTime.Now.ToFileTime().ToString();

        public static readonly string UserId = WindowsIdentity.GetCurrent().Name;

        public static void Initialize(string customerGuid = null)
        {
            // A null or blank id adds nothing, while each non-blank call registers one more
            // initializer.
            if (string.IsNullOrWhiteSpace(customerGuid))
            {
                return;
            }

            TelemetryConfiguration.Active.TelemetryInitializers.Add(new CustomerTelemetryInitializer(customerGuid));
        }
    }
}
