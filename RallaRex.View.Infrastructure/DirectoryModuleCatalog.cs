using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Prism.Modularity;

namespace RallaRex.View.Infrastructure
{
    /// <summary>
    /// Module catalog filled from the assemblies in a folder: every public, non-abstract
    /// <see cref="IModule" /> type becomes a module named after its type.
    /// </summary>
    public class DirectoryModuleCatalog : ModuleCatalog
    {
        /// <summary>
        /// The folder to scan; a relative path is taken from the program's base directory.
        /// </summary>
        public string ModulePath { get; set; }

        /// <summary>
        /// The file pattern of the assemblies to load.
        /// </summary>
        public string SearchPattern { get; set; } = "*.dll";

        protected override void InnerLoad()
        {
            string path = Path.Combine(AppContext.BaseDirectory, ModulePath ?? string.Empty);

            // Modules added by name before the scan (App adds DataStreamModule) are not added twice.
            var names = new HashSet<string>(Modules.Select(x => x.ModuleName));

            foreach (string file in Directory.GetFiles(path, SearchPattern).OrderBy(x => x, StringComparer.Ordinal))
            {
                foreach (Type type in GetLoadableTypes(Assembly.LoadFrom(file)))
                {
                    if (!type.IsPublic || type.IsAbstract || !typeof(IModule).IsAssignableFrom(type) || !names.Add(type.Name))
                    {
                        continue;
                    }

                    var dependsOn = type.GetCustomAttributes<ModuleDependencyAttribute>().Select(x => x.ModuleName);
                    AddModule(new ModuleInfo
                    {
                        ModuleName = type.Name,
                        ModuleType = type.AssemblyQualifiedName,
                        DependsOn = new Collection<string>(dependsOn.ToList()),
                    });
                }
            }
        }

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(x => x != null);
            }
        }
    }
}
