// Stand-in for ParadoxNotion's shared helpers (namespace ParadoxNotion): operation and comparison methods,
// the event data that task systems pass on, and the reflection helpers the game calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ParadoxNotion
{
    public enum OperationMethod { Set, Add, Subtract, Multiply, Divide }

    public enum CompareMethod { EqualTo, GreaterThan, LessThan, GreaterThanOrEqualTo, LessThanOrEqualTo }

    // What a task system sends to its agent as an event.
    public class EventData
    {
    }

    public static class OperationTools
    {
        public static string GetCompareString(CompareMethod a_method)
        {
            switch (a_method)
            {
                case CompareMethod.GreaterThan: return " > ";
                case CompareMethod.LessThan: return " < ";
                case CompareMethod.GreaterThanOrEqualTo: return " >= ";
                case CompareMethod.LessThanOrEqualTo: return " <= ";
                default: return " == ";
            }
        }

        public static bool Compare(int a_a, int a_b, CompareMethod a_method)
        {
            return Compare(a_a.CompareTo(a_b), a_method);
        }

        public static bool Compare(float a_a, float a_b, CompareMethod a_method)
        {
            return Compare(a_a.CompareTo(a_b), a_method);
        }

        private static bool Compare(int a_order, CompareMethod a_method)
        {
            switch (a_method)
            {
                case CompareMethod.GreaterThan: return a_order > 0;
                case CompareMethod.LessThan: return a_order < 0;
                case CompareMethod.GreaterThanOrEqualTo: return a_order >= 0;
                case CompareMethod.LessThanOrEqualTo: return a_order <= 0;
                default: return a_order == 0;
            }
        }
    }

    public static class ReflectionTools
    {
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        public static bool RTIsAssignableFrom(Type a_type, Type a_other)
        {
            return a_type.IsAssignableFrom(a_other);
        }

        public static T RTGetAttribute<T>(this System.Reflection.MemberInfo a_member, bool a_inherited) where T : Attribute
        {
            return (T)Attribute.GetCustomAttribute(a_member, typeof(T), a_inherited);
        }

        public static Type RTMakeGenericType(Type a_definition, params Type[] a_arguments)
        {
            return a_definition.MakeGenericType(a_arguments);
        }

        // A type by its full name (generic arguments with or without their assembly), searched in every loaded assembly.
        public static Type GetType(string a_typeName)
        {
            Type type;
            lock (s_types)
            {
                if (s_types.TryGetValue(a_typeName, out type)) return type;
            }
            type = Type.GetType(a_typeName, null, (a_assembly, a_name, a_ignoreCase) =>
                a_assembly != null ? a_assembly.GetType(a_name)
                : AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(a_name)).FirstOrDefault(t => t != null), false);
            if (type != null)
            {
                lock (s_types) { s_types[a_typeName] = type; }
            }
            return type;
        }

        // "List<int>" rather than "List`1"; with a_compileSafe, a name that can stand in code ("List_int").
        public static string FriendlyName(Type a_type, bool a_compileSafe = false)
        {
            if (a_type == null) return "NULL";
            // Non-generic types keep their framework name here, so List<int> comes out as
            // "List<Int32>", while the library's version prints aliases such as "int".
            if (!a_type.IsGenericType) return a_type.Name;
            string name = a_type.Name.Substring(0, a_type.Name.IndexOf('`'));
            string arguments = string.Join(a_compileSafe ? "_" : ", ", a_type.GetGenericArguments().Select(t => FriendlyName(t, a_compileSafe)));
            return a_compileSafe ? name + "_" + arguments : name + "<" + arguments + ">";
        }
    }
}
