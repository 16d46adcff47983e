// Stand-in for Unity's registration by convention: finds the public concrete classes of assemblies and registers
// each under a name and lifetime chosen by the caller.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Unity.Lifetime;

namespace Unity.RegistrationByConvention
{
    public static class AllClasses
    {
        private static readonly string[] SkippedPrefixes = { "System.", "Microsoft.", "Unity.", "netstandard", "mscorlib" };

        /// <summary>
        /// Loads every .NET assembly beside the application by name, so its types are the ones already loaded.
        /// </summary>
        public static IEnumerable<Type> FromAssembliesInBasePath()
        {
            var assemblies = new List<Assembly>();
            var files = Directory.GetFiles(AppContext.BaseDirectory, "*.dll").Concat(Directory.GetFiles(AppContext.BaseDirectory, "*.exe"));
            foreach (var file in files)
            {
                try
                {
                    var name = AssemblyName.GetAssemblyName(file);
                    if (name.Name == "Unity" || SkippedPrefixes.Any(p => name.Name.StartsWith(p, StringComparison.OrdinalIgnoreCase)))
                    {
                        continue;
                    }

                    assemblies.Add(Assembly.Load(name));
                }
                catch (Exception ex) when (ex is BadImageFormatException || ex is FileLoadException || ex is FileNotFoundException)
                {
                    // Not a .NET assembly, or one that cannot be loaded here.
                }
            }

            return FromAssemblies(assemblies);
        }

        /// <summary>
        /// Public, non-abstract classes; types that fail to load are skipped.
        /// </summary>
        public static IEnumerable<Type> FromAssemblies(IEnumerable<Assembly> assemblies)
        {
            return assemblies.SelectMany(LoadableTypes)
                .Where(t => t.IsClass && !t.IsAbstract && (t.IsPublic || t.IsNestedPublic))
                .ToList();
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }

    public static class WithName
    {
        public static string TypeName(Type type) => type.Name;
    }

    public static class WithLifetime
    {
        public static LifetimeManager ContainerControlled(Type type) => new ContainerControlledLifetimeManager();
    }

    public static class UnityContainerRegistrationByConventionExtensions
    {
        /// <summary>
        /// Registers each type under its name and lifetime, and maps each of its from-types to it under that name,
        /// so all the mappings of one type share the type's lifetime.
        /// </summary>
        public static IUnityContainer RegisterTypes(this IUnityContainer container, IEnumerable<Type> types,
            Func<Type, IEnumerable<Type>> getFromTypes, Func<Type, string> getName, Func<Type, LifetimeManager> getLifetimeManager)
        {
            foreach (var type in types)
            {
                var name = getName?.Invoke(type);
                var lifetime = getLifetimeManager?.Invoke(type) as ITypeLifetimeManager ?? new TransientLifetimeManager();
                container.RegisterType(type, type, name, lifetime);

                foreach (var fromType in getFromTypes?.Invoke(type) ?? Enumerable.Empty<Type>())
                {
                    if (fromType != type)
                    {
                        container.RegisterType(fromType, type, name, null);
                    }
                }
            }

            return container;
        }
    }
}
