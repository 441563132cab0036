/*
 * Resolves service types to lazily created single instances, choosing classes marked with
 * DependencyServiceAttribute for the running Unity platform. The static constructor scans the
 * executing assembly once and fills two type maps: one for attributes naming the current platform,
 * and one for attributes naming no platform. Get<T> first returns a cached instance. Otherwise it
 * creates one from the platform map, or failing that from the fallback map, and caches it, so
 * later calls get the same object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Fentera.IOC
{
    public static class PlatformDependencyServiceLocator
    {
        // Type is the service interface type and the object is any implementation of the service
        private static Dictionary<Type, object> s_services;
        // Generalized container for holding all registered platform services or if platform services are found for the platform, these will take precedence
        private static Dictionary<Type, Type> s_platformDependencyServices;
        // any services that are tagged with a null platform type, this way any services may be registered to be platform independent. Will not override platform dependent services
        private static Dictionary<Type, Type> s_nullPlatformDependencyServices;

        static PlatformDependencyServiceLocator() 
        {
            s_services = new Dictionary<Type, object>();
            s_platformDependencyServices = new Dictionary<Type, Type>();
            s_nullPlatformDependencyServices = new Dictionary<Type, Type>();
            // Must run after the three dictionaries exist, because Initialize writes into the two
            // type maps.
            Initialize();
        }

        public static T Get<T>()
        {
            object serviceObject;
            if (s_services.TryGetValue(typeof(T), out serviceObject))
            {
                return (T)serviceObject;
            }

            Type implementationType;
            if (s_platformDependencyServices.TryGetValue(typeof(T), out implementationType))
            {
                // Activator.CreateInstance needs a parameterless constructor, and the cast throws
                // if the marked class does not implement the service type.
                T serviceImplementation = (T)Activator.CreateInstance(implementationType);
                s_services.Add(typeof(T), serviceImplementation);
                return serviceImplementation;
            }
            if (s_nullPlatformDependencyServices.TryGetValue(typeof(T), out implementationType))
            {
                T serviceImplementation = (T)Activator.CreateInstance(implementationType);
                s_services.Add(typeof(T), serviceImplementation);
                return serviceImplementation;
            }

            // An unresolved service is not cached, so each such call logs again and returns
            // default(T), which is null for interfaces.
            Debug.LogErrorFormat("Could not resolve service: {0} on current platform: {1}", typeof(T), Application.platform);

            return default(T);
        }

        private static void Initialize() {
            RuntimePlatform currentPlatform = Application.platform;

            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            Type[] types = executingAssembly.GetTypes();

            foreach (Type type in types) {
                // Passing true also returns attributes declared on base classes, so a subclass of
                // a marked class competes for the same service.
                DependencyServiceAttribute[] attributes = (DependencyServiceAttribute[])type.GetCustomAttributes(typeof(DependencyServiceAttribute), true);
                for (int i = 0; i < attributes.Length; i++) {
                    for (int j = 0; j < attributes[i].Platforms.Length; j++) {
                        if (attributes[i].Platforms[j] == currentPlatform) {
                            // The first type GetTypes yields wins, and any later type for the same
                            // service and platform is rejected with a logged error.
                            if (!s_platformDependencyServices.ContainsKey(attributes[i].ServiceType)) {
                                s_platformDependencyServices.Add(attributes[i].ServiceType, type);
                            } else {
                                Debug.LogErrorFormat("Failed to register type: {0} as dependency service for interface: {1}. Has already been registered by type: {2}", type, attributes[i].ServiceType, s_platformDependencyServices[attributes[i].ServiceType]);
                            }
                        }
                    }
                    // An empty platform list means platform independent; a type listing other
                    // platforms but not this one is not registered.
                    if (attributes[i].Platforms.Length == 0) {
                        if (!s_nullPlatformDependencyServices.ContainsKey(attributes[i].ServiceType)) {
                            s_nullPlatformDependencyServices.Add(attributes[i].ServiceType, type);
                        } else {
                            Debug.LogErrorFormat("Failed to register type: {0} as null/default dependency service for interface: {1}. Has already been registered by type: {2}", type, attributes[i].ServiceType, s_nullPlatformDependencyServices[attributes[i].ServiceType]);
                        }
                    }
                }
            }
        }
    }
}
