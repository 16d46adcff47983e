// Stands in for Prism.Wpf: module infos, the module catalog and module initialization in dependency order (Prism.Modularity).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Ioc;

namespace Prism.Modularity
{
    public class ModuleInfo : IModuleInfo
    {
        public ModuleInfo()
        {
        }

        public ModuleInfo(string moduleName, string moduleType, params string[] dependsOn)
        {
            ModuleName = moduleName;
            ModuleType = moduleType;
            DependsOn = new Collection<string>(dependsOn?.ToList() ?? new List<string>());
        }

        public string ModuleName { get; set; }

        public string ModuleType { get; set; }

        public Collection<string> DependsOn { get; set; } = new Collection<string>();
    }

    /// <summary>
    /// The modules to load. <see cref="Initialize"/> runs <see cref="InnerLoad"/> once and checks
    /// that names are unique and every dependency exists.
    /// </summary>
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<IModuleInfo> _modules = new List<IModuleInfo>();
        private bool _loaded;

        public IEnumerable<IModuleInfo> Modules => _modules;

        public virtual IModuleCatalog AddModule(IModuleInfo moduleInfo)
        {
            if (moduleInfo == null) throw new ArgumentNullException(nameof(moduleInfo));
            _modules.Add(moduleInfo);
            return this;
        }

        public virtual void Initialize()
        {
            if (!_loaded)
            {
                _loaded = true;
                InnerLoad();
            }

            Validate();
        }

        protected virtual void InnerLoad()
        {
        }

        /// <summary>
        /// Prism throws its own DuplicateModuleException and ModularityException for these cases
        /// and also rejects dependency cycles while validating; this stub throws
        /// InvalidOperationException and finds cycles only in Visit, when GetModulesInLoadOrder
        /// runs.
        /// </summary>
        private void Validate()
        {
            var duplicate = _modules.GroupBy(x => x.ModuleName).FirstOrDefault(g => g.Count() > 1);
            if (duplicate != null)
                throw new InvalidOperationException($"The module '{duplicate.Key}' is in the catalog more than once.");

            foreach (var module in _modules)
            {
                foreach (var dependency in module.DependsOn ?? new Collection<string>())
                {
                    if (_modules.All(x => x.ModuleName != dependency))
                        throw new InvalidOperationException($"The module '{module.ModuleName}' depends on '{dependency}', which is not in the catalog.");
                }
            }
        }

        /// <summary>
        /// The modules ordered so that each comes after the modules it depends on.
        /// </summary>
        public IList<IModuleInfo> GetModulesInLoadOrder()
        {
            var ordered = new List<IModuleInfo>();
            var visiting = new HashSet<string>();
            foreach (var module in _modules)
            {
                Visit(module, ordered, visiting);
            }

            return ordered;
        }

        private void Visit(IModuleInfo module, List<IModuleInfo> ordered, HashSet<string> visiting)
        {
            if (ordered.Contains(module)) return;
            if (!visiting.Add(module.ModuleName))
                throw new InvalidOperationException($"The module '{module.ModuleName}' is part of a dependency cycle.");

            foreach (var dependency in module.DependsOn ?? new Collection<string>())
            {
                Visit(_modules.First(x => x.ModuleName == dependency), ordered, visiting);
            }

            visiting.Remove(module.ModuleName);
            ordered.Add(module);
        }
    }

    public static class ModuleCatalogExtensions
    {
        /// <summary>
        /// Adds a module named after its type.
        /// </summary>
        public static IModuleCatalog AddModule(this IModuleCatalog catalog, Type moduleType, params string[] dependsOn)
        {
            if (moduleType == null) throw new ArgumentNullException(nameof(moduleType));
            return catalog.AddModule(new ModuleInfo(moduleType.Name, moduleType.AssemblyQualifiedName, dependsOn));
        }
    }

    /// <summary>
    /// Creates each module of the catalog through the container, in dependency order, and calls
    /// RegisterTypes then OnInitialized on it.
    /// </summary>
    internal class ModuleManager
    {
        private readonly IModuleCatalog _moduleCatalog;
        private readonly IContainerExtension _container;

        public ModuleManager(IModuleCatalog moduleCatalog, IContainerExtension container)
        {
            _moduleCatalog = moduleCatalog ?? throw new ArgumentNullException(nameof(moduleCatalog));
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        /// <summary>
        /// Every module in the catalog is created here. Prism's ModuleManager loads only
        /// WhenAvailable modules at Run and leaves OnDemand ones for later; initialization modes
        /// have no counterpart in this stub.
        /// </summary>
        public void Run()
        {
            _moduleCatalog.Initialize();
            var modules = _moduleCatalog is ModuleCatalog catalog
                ? catalog.GetModulesInLoadOrder()
                : _moduleCatalog.Modules.ToList();

            foreach (var info in modules)
            {
                var type = FindType(info.ModuleType)
                           ?? throw new InvalidOperationException($"The type of module '{info.ModuleName}' ({info.ModuleType}) was not found.");
                var module = (IModule)_container.Resolve(type);
                module.RegisterTypes(_container);
                module.OnInitialized(_container);
            }
        }

        private static Type FindType(string typeName)
        {
            var type = Type.GetType(typeName);
            if (type != null) return type;

            string fullName = typeName.Split(',')[0].Trim();
            return AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(fullName))
                .FirstOrDefault(t => t != null);
        }
    }
}
