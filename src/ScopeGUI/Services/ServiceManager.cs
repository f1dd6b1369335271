using System.Collections.Generic;

namespace ScopeGUI.Services
{
    /// <summary>
    /// Service fetch manager 
    /// </summary>
    public class ServiceManager
    {
        private readonly Dictionary<string, object> services = new Dictionary<string, object>();

        /// <summary>
        /// Getting Service by providing Interface
        /// </summary>
        /// <typeparam name="T">Service interface</typeparam>
        /// <returns>instance of service</returns>
        public T GetService<T>()
        {
            if (!services.ContainsKey(typeof(T).Name))
            {
                return default(T);
            }
            return (T)services[typeof(T).Name];
        }

        /// <summary>
        /// Registering Service by providing Interface
        /// </summary>
        /// <typeparam name="T">Service interface</typeparam>
        /// <param name="concreteService">service instance</param>
        public void RegisterService<T>(object concreteService)
        {
            if (services.ContainsKey(typeof(T).Name))
            {
                services[typeof(T).Name] = concreteService;
            }
            else if (concreteService != null)
            {
                services.Add(typeof(T).Name, concreteService);
            }
        }

        internal void UnRegisterServices()
        {
            if (services != null)
            {
                services.Clear();
            }
        }
    }
}
