/*
 * Marks a class as the implementation of ServiceType on the listed Unity platforms; with no
 * platforms given, it becomes the platform-independent fallback.
 */
using System;
using UnityEngine;

namespace Fentera.IOC
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DependencyServiceAttribute : Attribute
    {
        public readonly Type ServiceType;
        public readonly RuntimePlatform[] Platforms;

        public DependencyServiceAttribute(Type a_serviceType, params RuntimePlatform[] a_platforms)
        {
            Platforms = a_platforms;
            ServiceType = a_serviceType;
        }
    }
}
