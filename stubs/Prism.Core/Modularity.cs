// Stand-in for Prism.Core's module contracts (Prism.Modularity): modules, their dependencies and the catalog.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ModuleDependencyAttribute : Attribute
    {
        public ModuleDependencyAttribute(string moduleName)
        {
            ModuleName = moduleName;
        }

        public string ModuleName { get; }
    }

    /// <summary>
    /// Prism's IModuleInfo also carries InitializationMode, Ref and State; this stub keeps only the
    /// name, the type and the dependencies.
    /// </summary>
    public interface IModuleInfo
    {
        string ModuleName { get; set; }

        /// <summary>
        /// Assembly-qualified name of the module's type.
        /// </summary>
        string ModuleType { get; set; }

        Collection<string> DependsOn { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<IModuleInfo> Modules { get; }

        IModuleCatalog AddModule(IModuleInfo moduleInfo);

        void Initialize();
    }
}
