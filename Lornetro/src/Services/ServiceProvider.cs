/*
 * Keeps one registered instance per service type in a dictionary. A lookup by type returns that
 * instance, or null when nothing was registered.
 */
using System;
using System.Collections.Generic;

namespace Lornetro.Services
{
    public class ServiceProvider : IServiceLocator, IServiceProvider
    {
        private Dictionary<Type, object> services = new Dictionary<Type, object>();

        #region IServiceLocator Members

        public object GetInstance(Type serviceType)
        {
            // A missing type gives null, not an exception; in the generic form with a value-type
            // TService, casting that null throws.
            if (!services.TryGetValue(serviceType, out object service)) return null;
            return service;
        }

        public TService GetInstance<TService>()
        {
            return (TService)GetInstance(typeof(TService));
        }

        public IEnumerable<object> GetAllInstances(Type serviceType)
        {
            // Yields exactly one item, which is null when the type is unregistered.
            yield return GetInstance(serviceType);
        }

        public IEnumerable<TService> GetAllInstances<TService>()
        {
            yield return this.GetInstance<TService>();
        }

        #endregion

        #region IServiceProvider Members

        public void RegisterType(Type serviceType, object serviceInstance)
        {
            // Registering the same type twice throws; an existing entry is never replaced.
            if (services.ContainsKey(serviceType)) throw new ArgumentException("serviceType");

            services.Add(serviceType, serviceInstance);
        }

        public void RegisterType<TService>(object serviceInstance)
        {
            RegisterType(typeof(TService), serviceInstance);
        }

        #endregion
    }
}
