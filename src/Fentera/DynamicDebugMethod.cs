/*
 * Pairs a parameterless action with a menu name and optional description;
 * DynamicDebugMethodSupplier calls a static method and casts its return to a list of such entries,
 * so debug actions can be built at run time.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Fentera
{
    public class DynamicDebugMethod
    {
        public DynamicDebugMethod(System.Action a_action, string a_name, string a_description = "")
        {
            Action = a_action;
            Name = a_name;
            Description = a_description;
        }

        public System.Action Action
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public string Description
        {
            get;
            private set;
        }
    }

    public class DynamicDebugMethodSupplier
    {
        private MethodInfo m_method;

        public DynamicDebugMethodSupplier(MethodInfo a_method)
        {
            m_method = a_method;
        }

        public List<DynamicDebugMethod> Invoke()
        {
            // Null target and null arguments: the method must be static and take no parameters.
            return (List<DynamicDebugMethod>)m_method.Invoke(null, null);
        }
    }
}
