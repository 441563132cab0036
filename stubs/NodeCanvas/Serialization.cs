// Stand-in for ParadoxNotion.Serialization: JSONSerializer (JSON text to objects through FullSerializer and the
// game's converters), the converter that writes Unity objects as indices into the run's reference list, and the
// interface for values that compare themselves when the serializer asks.
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;
using ParadoxNotion.Serialization.FullSerializer.Internal;

namespace ParadoxNotion.Serialization
{
    public interface fsIEquatable
    {
        bool fsEquals(object a_other);
    }

    public static class JSONSerializer
    {
        private static readonly fsSerializer s_serializer = new fsSerializer();

        // When set, the game keeps the objects it built before and skips reading them again.
        public static bool RuntimeOptimisations;

        public static void SetContext<T>(ref T a_context) where T : class, new()
        {
            if (a_context == null) a_context = new T();
            s_serializer.Context.Set(a_context);
        }

        public static void ResetContext()
        {
            s_serializer.Context.Reset();
        }

        public static T Deserialize<T>(string a_json, List<UnityEngine.Object> a_references = null)
        {
            lock (s_serializer)
            {
                s_serializer.Context.Set(a_references ?? new List<UnityEngine.Object>());
                fsData data;
                fsResult result = fsJson.Parse(a_json, out data);
                object value = null;
                if (result.Succeeded) result += s_serializer.TryDeserialize(data, typeof(T), ref value);
                if (result.Failed)
                {
                    UnityEngine.Debug.LogError("JSONSerializer: " + result);
                    return default(T);
                }
                return (T)value;
            }
        }
    }

    // Writes a Unity object as its index in the run's List<UnityEngine.Object> and reads it back from there.
    public class fsUnityObjectConverter : fsConverter
    {
        public override bool CanProcess(Type type)
        {
            return typeof(UnityEngine.Object).IsAssignableFrom(type);
        }

        public override bool RequestCycleSupport(Type storageType) { return false; }

        public override bool RequestInheritanceSupport(Type storageType) { return false; }

        public override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
        {
            var references = Serializer.Context.Get<List<UnityEngine.Object>>();
            var unityObject = instance as UnityEngine.Object;
            if (references == null || unityObject == null)
            {
                serialized = new fsData();
                return fsResult.Success;
            }
            int index = references.IndexOf(unityObject);
            if (index < 0)
            {
                index = references.Count;
                references.Add(unityObject);
            }
            serialized = new fsData(index);
            return fsResult.Success;
        }

        public override fsResult TryDeserialize(fsData data, ref object instance, Type storageType)
        {
            var references = Serializer.Context.Get<List<UnityEngine.Object>>();
            if (!data.IsInt64)
            {
                instance = null;
                return fsResult.Success;
            }
            int index = (int)data.AsInt64;
            if (references == null || index < 0 || index >= references.Count)
            {
                return fsResult.Fail("No Unity object at reference " + index);
            }
            instance = references[index];
            return fsResult.Success;
        }

        public override object CreateInstance(fsData data, Type storageType) { return null; }
    }
}
