/*
 * A Json.NET contract resolver that lets a Unity container build deserialized objects when the
 * type has a registration named after it. Otherwise normal construction is used.
 */
using Newtonsoft.Json.Serialization;
using System;
using Unity;

namespace RallaRex.Infrastructure
{
    public class UnityContractResolver : DefaultContractResolver
    {
        private readonly IUnityContainer _container;

        public UnityContractResolver(IUnityContainer container)
        {
            this._container = container ?? throw new ArgumentNullException(nameof(container));
        }

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            // The short name is checked before the full name. The creator resolves on every
            // instantiation, so the registration's lifetime decides whether instances are shared.
            if (this._container.IsRegistered(objectType, objectType.Name))
            {
                var contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator = () => this._container.Resolve(objectType, objectType.Name);
                return contract;
            }

            if (this._container.IsRegistered(objectType, objectType.FullName))
            {
                var contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator = () => this._container.Resolve(objectType, objectType.FullName);
                return contract;
            }

            return base.CreateObjectContract(objectType);
        }
    }
}
