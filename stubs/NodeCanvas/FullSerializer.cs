// Stand-in for ParadoxNotion's copy of FullSerializer (ParadoxNotion.Serialization.FullSerializer): the data
// tree (fsData), results, converters (direct, generic direct, processors) and the serializer that walks an
// object through them. The JSON text reader and writer are in FullSerializer.Json.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ParadoxNotion.Serialization.FullSerializer
{
    /// <summary>
    /// Turns objects into a tree of fsData nodes and back. fsSerializer looks up a converter for
    /// each runtime type and caches it per serializer instance. Without a converter it falls back
    /// to built-in handling of primitives, enums, strings, Type, dictionaries, lists, arrays, and
    /// other objects by their serialized fields. Converters and processors are found by scanning
    /// loaded assemblies that reference this one, and each converter is handed the serializer back
    /// so it can recurse. A value whose runtime class differs from its declared type gets a "$type"
    /// entry, which deserializing reads to pick the class.
    /// </summary>
    public enum fsDataType { Array, Object, Double, Int64, Boolean, String, Null }

    // One node of a JSON tree.
    public sealed class fsData
    {
        private object m_value;

        public fsData() { }
        public fsData(bool a_value) { m_value = a_value; }
        public fsData(double a_value) { m_value = a_value; }
        public fsData(long a_value) { m_value = a_value; }
        public fsData(string a_value) { m_value = a_value; }
        public fsData(Dictionary<string, fsData> a_value) { m_value = a_value; }
        public fsData(List<fsData> a_value) { m_value = a_value; }

        /// <summary>
        /// Each read builds a new node here, whereas the library keeps one shared static
        /// fsData.Null instance.
        /// </summary>
        public static fsData Null { get { return new fsData(); } }
        public static fsData CreateDictionary() { return new fsData(new Dictionary<string, fsData>(StringComparer.Ordinal)); }

        public fsDataType Type
        {
            get
            {
                if (m_value == null) return fsDataType.Null;
                if (m_value is bool) return fsDataType.Boolean;
                if (m_value is double) return fsDataType.Double;
                if (m_value is long) return fsDataType.Int64;
                if (m_value is string) return fsDataType.String;
                if (m_value is List<fsData>) return fsDataType.Array;
                return fsDataType.Object;
            }
        }

        public bool IsNull { get { return m_value == null; } }
        public bool IsBool { get { return m_value is bool; } }
        public bool IsInt64 { get { return m_value is long; } }
        public bool IsString { get { return m_value is string; } }
        public bool IsList { get { return m_value is List<fsData>; } }
        public bool IsDictionary { get { return m_value is Dictionary<string, fsData>; } }

        public bool AsBool { get { return Cast<bool>(); } }
        /// <summary>
        /// An Int64 node is widened to double here, and AsInt64 below truncates a Double node; the
        /// library's AsDouble and AsInt64 only cast, so they throw on a node of the other numeric
        /// kind.
        /// </summary>
        public double AsDouble { get { return m_value is long ? (long)m_value : Cast<double>(); } }
        public long AsInt64 { get { return m_value is double ? (long)(double)m_value : Cast<long>(); } }
        public string AsString { get { return Cast<string>(); } }
        public List<fsData> AsList { get { return Cast<List<fsData>>(); } }
        public Dictionary<string, fsData> AsDictionary { get { return Cast<Dictionary<string, fsData>>(); } }

        private T Cast<T>()
        {
            if (m_value is T) return (T)m_value;
            throw new InvalidCastException("fsData holds " + Type + ", not " + typeof(T).Name);
        }

        public override string ToString() { return Internal.fsJson.Print(this); }
    }

    // Success or failure of a step, with its messages; results add up with +.
    public struct fsResult
    {
        /// <summary>
        /// Only this flag marks failure here, so a default fsResult counts as succeeded; in the
        /// library the flag stores success instead, so default(fsResult) is failed and Success sets
        /// the flag explicitly.
        /// </summary>
        private bool m_failed;
        private List<string> m_messages;

        public static readonly fsResult Success = new fsResult();

        public static fsResult Fail(string a_message)
        {
            return new fsResult { m_failed = true, m_messages = new List<string> { a_message } };
        }

        public bool Succeeded { get { return !m_failed; } }
        public bool Failed { get { return m_failed; } }
        private IEnumerable<string> RawMessages { get { return m_messages ?? new List<string>(); } }

        public static fsResult operator +(fsResult a_lhs, fsResult a_rhs)
        {
            var messages = new List<string>(a_lhs.RawMessages);
            messages.AddRange(a_rhs.RawMessages);
            return new fsResult { m_failed = a_lhs.m_failed || a_rhs.m_failed, m_messages = messages };
        }

        public override string ToString() { return (m_failed ? "Failed: " : "Succeeded: ") + string.Join("; ", RawMessages); }
    }

    // Objects that a serialization run carries to its converters, one per type.
    public sealed class fsContext
    {
        private readonly Dictionary<Type, object> m_objects = new Dictionary<Type, object>();

        public void Set<T>(T a_value) { m_objects[typeof(T)] = a_value; }

        /// <summary>
        /// A missing entry gives default(T) here; the library's Get throws an
        /// InvalidOperationException instead.
        /// </summary>
        public T Get<T>()
        {
            object value;
            return m_objects.TryGetValue(typeof(T), out value) ? (T)value : default(T);
        }

        public void Reset() { m_objects.Clear(); }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsIgnoreAttribute : Attribute { }

    // The layout a generated converter was written for.
    public class fsAotVersionInfo
    {
        public int Version;
        public bool IsDefaultVersion;
        public bool IsConstructorPublic;
        public Member[] Members;

        public struct Member
        {
            public string MemberName;
            public string JsonName;
            public System.Reflection.MemberInfo MemberInfo;
            public string StorageType;
            public string OverrideConverterType;
        }
    }

    public interface fsIAotConverter
    {
        fsAotVersionInfo VersionInfo { get; }
    }

    public abstract class fsBaseConverter
    {
        public fsSerializer Serializer;

        public virtual object CreateInstance(fsData data, Type storageType)
        {
            return fsSerializer.CreateDefault(storageType);
        }

        /// <summary>
        /// Always false here, and this serializer tracks no references; the library answers true
        /// for class and interface types other than string and writes reference ids for them.
        /// </summary>
        public virtual bool RequestCycleSupport(Type storageType) { return false; }

        /// <summary>
        /// Always true here; the library answers true only for storage types that are not sealed.
        /// </summary>
        public virtual bool RequestInheritanceSupport(Type storageType) { return true; }

        public abstract fsResult TrySerialize(object instance, out fsData serialized, Type storageType);

        public abstract fsResult TryDeserialize(fsData data, ref object instance, Type storageType);

        protected fsResult SerializeMember<T>(Dictionary<string, fsData> data, Type overrideConverterType, string name, T value, T defaultValue, bool omitDefaultValue = false)
        {
            if (omitDefaultValue && EqualityComparer<T>.Default.Equals(value, defaultValue))
            {
                return fsResult.Success;
            }
            fsData memberData;
            var result = Serializer.TrySerialize(typeof(T), value, out memberData);
            if (result.Succeeded)
            {
                data[name] = memberData;
            }
            return result;
        }

        protected fsResult DeserializeMember<T>(Dictionary<string, fsData> data, Type overrideConverterType, string name, ref T value)
        {
            fsData memberData;
            if (!data.TryGetValue(name, out memberData))
            {
                return fsResult.Success;
            }
            object boxed = value;
            var result = Serializer.TryDeserialize(memberData, typeof(T), ref boxed);
            if (result.Succeeded)
            {
                value = (T)boxed;
            }
            return result;
        }

        protected fsResult DeserializeMember<T>(Dictionary<string, fsData> data, object context, string name, out T value)
        {
            value = default(T);
            return DeserializeMember(data, null, name, ref value);
        }
    }

    // A converter chosen by asking it whether it handles a type.
    public abstract class fsConverter : fsBaseConverter
    {
        public abstract bool CanProcess(Type type);
    }

    // A converter for exactly one type.
    public abstract class fsDirectConverter : fsConverter
    {
        public abstract Type ModelType { get; }

        public override bool CanProcess(Type type) { return type == ModelType; }
    }

    // A direct converter that reads and writes its model's members as a JSON object.
    public abstract class fsDirectConverter<TModel> : fsDirectConverter
    {
        public override Type ModelType { get { return typeof(TModel); } }

        public sealed override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
        {
            var members = new Dictionary<string, fsData>(StringComparer.Ordinal);
            var result = DoSerialize((TModel)instance, members);
            serialized = new fsData(members);
            return result;
        }

        public sealed override fsResult TryDeserialize(fsData data, ref object instance, Type storageType)
        {
            if (!data.IsDictionary)
            {
                return fsResult.Fail(typeof(TModel).Name + " expects a JSON object, not " + data.Type);
            }
            var model = (TModel)instance;
            var result = DoDeserialize(data.AsDictionary, ref model);
            instance = model;
            return result;
        }

        protected abstract fsResult DoSerialize(TModel model, Dictionary<string, fsData> serialized);

        protected abstract fsResult DoDeserialize(Dictionary<string, fsData> data, ref TModel model);
    }

    // Sees and may rewrite the data of the types it processes before they are read.
    public abstract class fsObjectProcessor
    {
        public virtual bool CanProcess(Type type) { return false; }

        public virtual void OnBeforeDeserialize(Type storageType, ref fsData data) { }
    }

    // Walks objects to and from fsData: the converters of the game first (direct ones by type, a hand-written
    // one before a generated one; the others by CanProcess, the game's before the stand-in's), then primitives,
    // enums, lists, dictionaries, and any other object by its serialized fields. "$type" names the class of a value
    // whose class is not the declared one.
    public class fsSerializer
    {
        public const string TypeKey = "$type";

        public fsContext Context = new fsContext();

        private static readonly object s_lock = new object();
        private static readonly HashSet<Assembly> s_scanned = new HashSet<Assembly>();
        private static readonly Dictionary<Type, Type> s_directConverters = new Dictionary<Type, Type>();
        private static readonly List<Type> s_converters = new List<Type>();
        private static readonly List<Type> s_processors = new List<Type>();

        private readonly Dictionary<Type, fsBaseConverter> m_converters = new Dictionary<Type, fsBaseConverter>();
        private List<fsConverter> m_processConverters;
        private List<fsObjectProcessor> m_processors;

        public fsResult TrySerialize(Type storageType, object instance, out fsData data)
        {
            if (instance == null)
            {
                data = fsData.Null;
                return fsResult.Success;
            }
            Type type = instance.GetType();
            fsBaseConverter converter = GetConverter(type);
            fsResult result;
            if (converter != null)
            {
                result = converter.TrySerialize(instance, out data, storageType);
            }
            else
            {
                result = SerializeBuiltIn(type, instance, out data);
            }
            // Only object-shaped data gets "$type" here, so a list or primitive of a derived
            // runtime type loses its type name; the library wraps such data in an object under
            // "$content" so the type can be stored beside it.
            if (result.Succeeded && type != storageType && data.IsDictionary && !IsBuiltIn(type)
                && (converter == null || converter.RequestInheritanceSupport(storageType)))
            {
                data.AsDictionary[TypeKey] = new fsData(type.FullName);
            }
            return result;
        }

        public fsResult TryDeserialize(fsData data, Type storageType, ref object result)
        {
            // Of the processor hooks, only OnBeforeDeserialize is ever called here; the library
            // also runs processors before and after serializing and after deserializing.
            foreach (var processor in Processors)
            {
                if (processor.CanProcess(storageType))
                {
                    processor.OnBeforeDeserialize(storageType, ref data);
                }
            }
            if (data == null || data.IsNull)
            {
                result = storageType.IsValueType ? Activator.CreateInstance(storageType) : null;
                return fsResult.Success;
            }
            Type type = storageType;
            fsData typeData;
            if (data.IsDictionary && data.AsDictionary.TryGetValue(TypeKey, out typeData) && typeData.IsString)
            {
                Type named = ReflectionTools.GetType(typeData.AsString);
                if (named == null || !storageType.IsAssignableFrom(named))
                {
                    return fsResult.Fail("Type " + typeData.AsString + " is not known or not a " + storageType.FullName);
                }
                type = named;
            }
            fsBaseConverter converter = GetConverter(type);
            if (converter == null)
            {
                return DeserializeBuiltIn(data, type, ref result);
            }
            if (result == null || result.GetType() != type)
            {
                result = converter.CreateInstance(data, type);
            }
            return converter.TryDeserialize(data, ref result, type);
        }

        internal static object CreateDefault(Type a_type)
        {
            if (a_type.IsValueType) return Activator.CreateInstance(a_type);
            if (a_type.IsAbstract || a_type.IsInterface || a_type == typeof(string) || a_type.IsArray) return null;
            if (typeof(UnityEngine.Object).IsAssignableFrom(a_type)) return null;
            return Activator.CreateInstance(a_type, true);
        }

        private static bool IsBuiltIn(Type a_type)
        {
            return a_type.IsPrimitive || a_type.IsEnum || a_type == typeof(string) || a_type == typeof(decimal);
        }

        private fsResult SerializeBuiltIn(Type a_type, object a_instance, out fsData a_data)
        {
            if (a_type == typeof(bool)) { a_data = new fsData((bool)a_instance); return fsResult.Success; }
            if (a_type == typeof(string)) { a_data = new fsData((string)a_instance); return fsResult.Success; }
            if (a_type.IsEnum)
            {
                a_data = new fsData(a_instance.ToString());
                return fsResult.Success;
            }
            if (a_type == typeof(float) || a_type == typeof(double) || a_type == typeof(decimal))
            {
                a_data = new fsData(Convert.ToDouble(a_instance));
                return fsResult.Success;
            }
            if (a_type.IsPrimitive)
            {
                a_data = new fsData(Convert.ToInt64(a_instance));
                return fsResult.Success;
            }
            if (a_type == typeof(Type))
            {
                a_data = new fsData(((Type)a_instance).FullName);
                return fsResult.Success;
            }
            var result = fsResult.Success;
            var dictionary = a_instance as IDictionary;
            if (dictionary != null)
            {
                Type valueType = a_type.IsGenericType ? a_type.GetGenericArguments()[1] : typeof(object);
                var members = new Dictionary<string, fsData>(StringComparer.Ordinal);
                foreach (DictionaryEntry entry in dictionary)
                {
                    fsData value;
                    result += TrySerialize(valueType, entry.Value, out value);
                    // Every key is turned into a string name here; the library writes a dictionary
                    // whose keys do not serialize to strings as an array of key and value entries
                    // instead.
                    members[Convert.ToString(entry.Key, System.Globalization.CultureInfo.InvariantCulture)] = value;
                }
                a_data = new fsData(members);
                return result;
            }
            var list = a_instance as IEnumerable;
            if (list != null)
            {
                Type elementType = ElementType(a_type);
                var items = new List<fsData>();
                foreach (object item in list)
                {
                    fsData value;
                    result += TrySerialize(elementType, item, out value);
                    items.Add(value);
                }
                a_data = new fsData(items);
                return result;
            }
            var fields = new Dictionary<string, fsData>(StringComparer.Ordinal);
            foreach (FieldInfo field in SerializedFields(a_type))
            {
                fsData value;
                result += TrySerialize(field.FieldType, field.GetValue(a_instance), out value);
                fields[field.Name] = value;
            }
            a_data = new fsData(fields);
            return result;
        }

        private fsResult DeserializeBuiltIn(fsData a_data, Type a_type, ref object a_result)
        {
            try
            {
                if (a_type == typeof(string)) { a_result = a_data.AsString; return fsResult.Success; }
                if (a_type == typeof(bool)) { a_result = a_data.AsBool; return fsResult.Success; }
                if (a_type == typeof(object) && !a_data.IsDictionary && !a_data.IsList)
                {
                    a_result = a_data.IsBool ? (object)a_data.AsBool : a_data.IsInt64 ? (object)a_data.AsInt64
                        : a_data.IsString ? (object)a_data.AsString : a_data.AsDouble;
                    return fsResult.Success;
                }
                if (a_type.IsEnum)
                {
                    a_result = a_data.IsString ? Enum.Parse(a_type, a_data.AsString) : Enum.ToObject(a_type, a_data.AsInt64);
                    return fsResult.Success;
                }
                if (a_type == typeof(float) || a_type == typeof(double) || a_type == typeof(decimal))
                {
                    a_result = Convert.ChangeType(a_data.AsDouble, a_type);
                    return fsResult.Success;
                }
                if (a_type.IsPrimitive)
                {
                    a_result = Convert.ChangeType(a_data.AsInt64, a_type);
                    return fsResult.Success;
                }
                if (a_type == typeof(Type))
                {
                    a_result = ReflectionTools.GetType(a_data.AsString);
                    return fsResult.Success;
                }
            }
            catch (Exception e)
            {
                return fsResult.Fail("Cannot read " + a_data.Type + " as " + a_type.Name + ": " + e.Message);
            }

            var result = fsResult.Success;
            if (typeof(IDictionary).IsAssignableFrom(a_type) && a_data.IsDictionary)
            {
                Type[] arguments = a_type.IsGenericType ? a_type.GetGenericArguments() : new[] { typeof(string), typeof(object) };
                var dictionary = (IDictionary)(a_result ?? Activator.CreateInstance(a_type));
                dictionary.Clear();
                foreach (var pair in a_data.AsDictionary)
                {
                    object key = arguments[0].IsEnum ? Enum.Parse(arguments[0], pair.Key) : Convert.ChangeType(pair.Key, arguments[0], System.Globalization.CultureInfo.InvariantCulture);
                    object value = null;
                    result += TryDeserialize(pair.Value, arguments[1], ref value);
                    dictionary[key] = value;
                }
                a_result = dictionary;
                return result;
            }
            if (typeof(IList).IsAssignableFrom(a_type))
            {
                if (!a_data.IsList)
                {
                    return fsResult.Fail(a_type.Name + " expects a JSON array, not " + a_data.Type);
                }
                Type elementType = ElementType(a_type);
                var items = new List<object>();
                foreach (fsData item in a_data.AsList)
                {
                    object value = null;
                    result += TryDeserialize(item, elementType, ref value);
                    items.Add(value);
                }
                if (a_type.IsArray)
                {
                    var array = Array.CreateInstance(elementType, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    a_result = array;
                    return result;
                }
                var list = (IList)(a_result ?? Activator.CreateInstance(a_type));
                list.Clear();
                foreach (object item in items) list.Add(item);
                a_result = list;
                return result;
            }
            if (!a_data.IsDictionary)
            {
                return fsResult.Fail(a_type.Name + " expects a JSON object, not " + a_data.Type);
            }
            if (a_result == null || a_result.GetType() != a_type)
            {
                a_result = CreateDefault(a_type);
                if (a_result == null)
                {
                    return fsResult.Fail("Cannot create an instance of " + a_type.FullName);
                }
            }
            var fields = a_data.AsDictionary;
            foreach (FieldInfo field in SerializedFields(a_type))
            {
                fsData value;
                if (fields.TryGetValue(field.Name, out value))
                {
                    object member = field.GetValue(a_result);
                    result += TryDeserialize(value, field.FieldType, ref member);
                    field.SetValue(a_result, member);
                }
            }
            return result;
        }

        private static Type ElementType(Type a_type)
        {
            if (a_type.IsArray) return a_type.GetElementType();
            foreach (Type face in a_type.GetInterfaces())
            {
                if (face.IsGenericType && face.GetGenericTypeDefinition() == typeof(IEnumerable<>)) return face.GetGenericArguments()[0];
            }
            return typeof(object);
        }

        // Public fields and fields marked [SerializeField], less [NonSerialized] and [fsIgnore] ones, bases first.
        private static IEnumerable<FieldInfo> SerializedFields(Type a_type)
        {
            var chain = new List<Type>();
            for (Type t = a_type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsDefined(typeof(fsIgnoreAttribute), true)) continue;
                    if (field.IsPublic || field.IsDefined(typeof(UnityEngine.SerializeField), true)) yield return field;
                }
            }
        }

        private fsBaseConverter GetConverter(Type a_type)
        {
            fsBaseConverter converter;
            if (m_converters.TryGetValue(a_type, out converter)) return converter;
            Scan();
            Type converterType;
            lock (s_lock) { s_directConverters.TryGetValue(a_type, out converterType); }
            if (converterType != null)
            {
                converter = (fsBaseConverter)Activator.CreateInstance(converterType);
            }
            else
            {
                foreach (var candidate in ProcessConverters)
                {
                    if (candidate.CanProcess(a_type)) { converter = candidate; break; }
                }
            }
            if (converter != null) converter.Serializer = this;
            m_converters[a_type] = converter;
            return converter;
        }

        private List<fsConverter> ProcessConverters
        {
            get
            {
                if (m_processConverters == null)
                {
                    Scan();
                    m_processConverters = new List<fsConverter>();
                    lock (s_lock)
                    {
                        foreach (Type type in s_converters) m_processConverters.Add((fsConverter)Activator.CreateInstance(type));
                    }
                    foreach (var converter in m_processConverters) converter.Serializer = this;
                }
                return m_processConverters;
            }
        }

        private List<fsObjectProcessor> Processors
        {
            get
            {
                if (m_processors == null)
                {
                    Scan();
                    m_processors = new List<fsObjectProcessor>();
                    lock (s_lock)
                    {
                        foreach (Type type in s_processors) m_processors.Add((fsObjectProcessor)Activator.CreateInstance(type));
                    }
                }
                return m_processors;
            }
        }

        // Finds the converters and processors of the assemblies built on this one: those loaded, and those they
        // reference in turn (the game's, which may not be loaded yet).
        private static void Scan()
        {
            lock (s_lock)
            {
                Assembly stubs = typeof(fsSerializer).Assembly;
                string stubsName = stubs.GetName().Name;
                var pending = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
                while (pending.Count > 0)
                {
                    Assembly assembly = pending.Dequeue();
                    if (s_scanned.Contains(assembly)) continue;
                    AssemblyName[] references = assembly.GetReferencedAssemblies();
                    if (assembly != stubs && !references.Any(r => r.Name == stubsName)) continue;
                    s_scanned.Add(assembly);
                    foreach (AssemblyName reference in references)
                    {
                        try { pending.Enqueue(Assembly.Load(reference)); }
                        catch (Exception) { }
                    }
                    ScanAssembly(assembly, assembly == stubs);
                }
            }
        }

        private static void ScanAssembly(Assembly a_assembly, bool a_stubs)
        {
            Type[] types;
            try { types = a_assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
            foreach (Type type in types)
            {
                if (type.IsAbstract || type.ContainsGenericParameters || type.GetConstructor(Type.EmptyTypes) == null) continue;
                if (typeof(fsDirectConverter).IsAssignableFrom(type))
                {
                    Type model;
                    try { model = ((fsDirectConverter)Activator.CreateInstance(type)).ModelType; }
                    catch (Exception) { continue; }
                    // A converter written by hand wins over one generated for the same type.
                    Type existing;
                    if (model != null && (!s_directConverters.TryGetValue(model, out existing)
                        || (typeof(fsIAotConverter).IsAssignableFrom(existing) && !typeof(fsIAotConverter).IsAssignableFrom(type))))
                    {
                        s_directConverters[model] = type;
                    }
                }
                else if (typeof(fsConverter).IsAssignableFrom(type))
                {
                    if (a_stubs) s_converters.Add(type); else s_converters.Insert(0, type);
                }
                else if (typeof(fsObjectProcessor).IsAssignableFrom(type))
                {
                    s_processors.Add(type);
                }
            }
        }
    }
}
