/*
 * Lets code that asks the Common Service Locator for a service get it from a Unity container. The
 * base class sends single lookups to DoGetInstance and list lookups to DoGetAllInstances, which
 * pass the type and optional key straight to Resolve and ResolveAll.
 */
using System;
using System.Collections.Generic;
using CommonServiceLocator;
using Unity;

namespace RallaRex.DataStream
{
    /// <summary>
    /// Serves <see cref="ServiceLocator.Current" /> from the program's Unity container.
    /// </summary>
    public class UnityServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly IUnityContainer _container;

        public UnityServiceLocatorAdapter(IUnityContainer container)
        {
            // A null container is rejected here, so every later lookup has a container to resolve
            // from.
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return _container.Resolve(serviceType, key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return _container.ResolveAll(serviceType);
        }
    }
}
