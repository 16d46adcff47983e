/*
 * Scans assemblies for classes in the RallaRex.Database.SqlServer namespace tree and registers
 * each one in a Unity container against every interface it implements. RegisterByConvention first
 * gathers interface-to-implementation sets into a static dictionary, then RegisterConventions
 * turns each set into registrations. An interface with one implementation gets a default
 * registration; an interface with several gets one named registration per class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity;
using Unity.RegistrationByConvention;

namespace RallaRex.Database.Interfaces
{
    /// <summary>
    /// This class must reside in the database domain assembly, because it is the one to set the rules for generic service implementations.
    /// </summary>
    public class UnityConventionHelper
    {
        private const string ApplicationNamespace = "RallaRex.Database.SqlServer";
        /// <summary>
        /// Static and never cleared, so mappings gathered by one call remain and a later call
        /// registers them again along with new ones. The HashSet keeps one entry per class.
        /// </summary>
        private static readonly Dictionary<Type, HashSet<Type>> InternalTypeMapping = new Dictionary<Type, HashSet<Type>>();

        /// <summary>
        /// With assembliesToLoad null, the scan covers the assemblies in the application base path.
        /// </summary>
        public static void RegisterByConvention(IUnityContainer container, IEnumerable<Assembly> assembliesToLoad = null)
        {
            var implementationsInApp = GetClassesFromAssemblies(assembliesToLoad);

            foreach (var implementation in implementationsInApp)
            {
                var interfacesOnType = GetInterfacesToBeRegistered(implementation);

                AddToInternalTypeMapping(implementation, interfacesOnType);
            }

            RegisterConventions(container);
        }

        private static void RegisterConventions(IUnityContainer container)
        {
            foreach (var interfaceTypeMapping in InternalTypeMapping)
            {
                // With one implementation the registration is unnamed and resolves without a name.
                // With two or more, each is registered under its class name and none is unnamed.
                if (interfaceTypeMapping.Value.Count == 1)
                {
                    var implementationType = interfaceTypeMapping.Value.First();
                    container.RegisterType(interfaceTypeMapping.Key, implementationType);
                }
                else
                {
                    foreach (var implementationType in interfaceTypeMapping.Value)
                    {
                        container.RegisterType(interfaceTypeMapping.Key, implementationType, GetNameForRegistration(implementationType));
                    }
                }
            }
        }

        /// <summary>
        /// Uses the simple type name, so two classes with the same name in different namespaces get
        /// the same registration name.
        /// </summary>
        private static string GetNameForRegistration(Type type)
        {
            return type.Name;
        }

        private static void AddToInternalTypeMapping(Type type, IEnumerable<Type> interfacesOnType)
        {
            foreach (var interfaceType in interfacesOnType)
            {
                if (!InternalTypeMapping.ContainsKey(interfaceType))
                {
                    InternalTypeMapping[interfaceType] = new HashSet<Type>();
                }
                InternalTypeMapping[interfaceType].Add(type);
            }
        }

        /// <summary>
        /// GetInterfaces also returns inherited and framework interfaces, so one such as
        /// IDisposable implemented by two classes gets a named registration for each.
        /// </summary>
        private static IEnumerable<Type> GetInterfacesToBeRegistered(Type type)
        {
            return type.GetInterfaces().ToList();
        }

        private static IEnumerable<Type> GetClassesFromAssemblies(IEnumerable<Assembly> assemblies = null)
        {
            var allClasses = assemblies != null ? AllClasses.FromAssemblies(assemblies) : AllClasses.FromAssembliesInBasePath();
            // This is a case-insensitive prefix match, so a namespace such as
            // RallaRex.Database.SqlServerTools also matches. Types without a namespace are
            // dropped.
            allClasses = allClasses.Where(n => n.Namespace != null && n.Namespace.StartsWith(ApplicationNamespace, StringComparison.InvariantCultureIgnoreCase));

            return allClasses;
        }
    }
}
