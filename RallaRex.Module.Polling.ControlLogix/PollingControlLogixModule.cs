/*
 * Registers a Prism module that Prism loads only after the module named ConnectionModule; both
 * module hooks have empty bodies, so it adds no registrations and runs no startup work.
 */
using Prism.Ioc;
using Prism.Modularity;
using Serilog;
using System.Windows;
using System.Windows.Controls;

namespace RallaRex.Module.Polling.ControlLogix
{
    /// <summary>
    /// Defines the <see cref="PollingControlLogixModule" />.
    /// </summary>
    [ModuleDependency("ConnectionModule")]
    public class PollingControlLogixModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
