using System;
using System.Collections.Concurrent;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// One shared instance per service type: a registered one, or for a class one made on first use.
    /// </summary>
    public static class IoC
    {
        private static readonly ConcurrentDictionary<Type, object> services = new ConcurrentDictionary<Type, object>();

        public static void Register<T>(T service)
        {
            services[typeof(T)] = service;
        }

        public static T Get<T>()
        {
            return (T)services.GetOrAdd(typeof(T), type => Activator.CreateInstance(type));
        }
    }
}
