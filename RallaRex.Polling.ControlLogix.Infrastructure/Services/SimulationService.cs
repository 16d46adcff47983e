/*
 * Sets IsRunningFromNUnit once, before first use, by checking the names of loaded assemblies.
 * LogixPlcService passes it as each device's Simulate flag.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Services
{
    using System;
    using System.Linq;

    public static class SimulationService
    {
        public static readonly bool IsRunningFromNUnit = AppDomain.CurrentDomain.GetAssemblies( )
                                                             .Any( a => a.FullName.ToLowerInvariant( ).StartsWith( "nunit.framework" ) );
    }
}
