/*
 * Logs a Windows account on through the Win32 LogonUser function and runs an action as that
 * account. A failed logon throws a Win32Exception carrying the system error code. On success, the
 * token is disposed once the action returns or throws.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Microsoft.Win32.SafeHandles;
using RallaRex.Interfaces;

namespace RallaRex.Infrastructure.Services
{
    /// <summary>
    /// Logs the Windows account on and runs the action under its identity (Windows only).
    /// </summary>
    public class Impersonation : IImpersonation
    {
        /// <summary>
        /// Logon type and provider values that the Windows API defines for an interactive logon
        /// through the default provider.
        /// </summary>
        private const int LogonInteractive = 2;
        private const int LogonProviderDefault = 0;

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string userName, string domain, string password, int logonType,
            int logonProvider, out SafeAccessTokenHandle token);

        /// <exception cref="Win32Exception">The logon failed.</exception>
        public void Impersonate(string domainName, string userName, string password, Action action)
        {
            // SetLastError is set on the import, so GetLastWin32Error can read the failure code
            // right after this call.
            if (!LogonUser(userName, domainName, password, LogonInteractive, LogonProviderDefault, out var token))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            using (token)
            {
                // RunImpersonated returns to the caller's identity when the action ends, including
                // when it throws.
                WindowsIdentity.RunImpersonated(token, action);
            }
        }
    }
}
