using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ProtoBuf.Meta;
using UnityEngine;

// The serializer of the save data (DataUtils): protobuf, through a protobuf-net model of the data classes.
// A data class carries the fields Unity would serialize (public, or marked SerializeField; not
// NonSerialized), numbered in the order they are declared; a class derived from it is carried as a sub
// type, so a list of CardData keeps its EncounterCardData. Every field is written, so a value that differs
// from the one its class starts with comes back.
public class DefiantDataSerializer
{
    /// <summary>
    /// Sub types are numbered from 1000 so their tags stay clear of field numbers, which start at
    /// 1. This holds while a class has fewer than 1000 serialized fields.
    /// </summary>
    private const int SubTypeFieldStart = 1000;

    private static readonly object s_lock = new object();
    private static readonly RuntimeTypeModel s_model = CreateModel();
    private static readonly HashSet<Type> s_added = new HashSet<Type>();

    public void Serialize(Stream a_stream, object a_instance)
    {
        // The lock guards s_added and the model while types are added. Serialize itself runs
        // outside the lock.
        lock (s_lock)
        {
            AddType(a_instance.GetType());
        }
        s_model.Serialize(a_stream, a_instance);
    }

    public object Deserialize(Stream a_stream, object a_instance, Type a_type)
    {
        lock (s_lock)
        {
            AddType(a_type);
        }
        return s_model.Deserialize(a_stream, a_instance, a_type);
    }

    private static RuntimeTypeModel CreateModel()
    {
        RuntimeTypeModel model = RuntimeTypeModel.Create("DefiantData");
        // A type that AddType never reached is not added on the fly. Only the layout built here is
        // ever used.
        model.AutoAddMissingTypes = false;
        model.AutoCompile = false;
        model.IncludeDateTimeKind = true;
        return model;
    }

    // Adds a data class to the model, then every data class its fields name, and its derived classes.
    private static void AddType(Type a_type)
    {
        // HashSet.Add returns false for a repeat. This stops the recursion when a class names
        // itself through a field, a base or a sub type.
        if (!IsDataClass(a_type) || !s_added.Add(a_type))
        {
            return;
        }

        MetaType metaType = s_model.Add(a_type, false);
        // Without a parameterless constructor, no constructor runs on read, so field initializers
        // are not applied.
        metaType.UseConstructor = a_type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        if (IsDataClass(a_type.BaseType))
        {
            AddType(a_type.BaseType);
        }

        int fieldNumber = 1;
        // MetadataToken order is declaration order, so field numbers are positional. Inserting,
        // removing or reordering a serialized field renumbers the fields after it and misreads
        // existing saves.
        foreach (FieldInfo field in a_type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).OrderBy(f => f.MetadataToken))
        {
            if (field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
            {
                continue;
            }

            ValueMember member = metaType.AddField(fieldNumber++, field.Name);
            member.IsRequired = true;
            // A read list replaces the list the constructor made instead of being appended to it.
            member.OverwriteList = true;
            AddNamedTypes(field.FieldType);
        }

        int subTypeNumber = SubTypeFieldStart;
        // Only direct children from the same assembly are linked. They are numbered by ordinal
        // full-name order, so a new sub type whose name sorts before existing ones renumbers them
        // in saved data.
        foreach (Type subType in a_type.Assembly.GetTypes().Where(t => t.BaseType == a_type).OrderBy(t => t.FullName, StringComparer.Ordinal))
        {
            AddType(subType);
            metaType.AddSubType(subTypeNumber++, subType);
        }
    }

    // Adds the data classes a field type names: itself, the elements of an array, the arguments of a generic.
    private static void AddNamedTypes(Type a_type)
    {
        if (a_type.IsArray)
        {
            AddNamedTypes(a_type.GetElementType());
        }
        else if (a_type.IsGenericType)
        {
            foreach (Type argument in a_type.GetGenericArguments())
            {
                AddNamedTypes(argument);
            }
        }
        else
        {
            AddType(a_type);
        }
    }

    private static bool IsDataClass(Type a_type)
    {
        // Generic and array types are never data classes themselves; AddNamedTypes reaches their
        // element and argument types instead.
        return a_type != null && a_type.IsClass && a_type != typeof(object) && a_type != typeof(string)
            && !a_type.IsArray && !a_type.IsGenericType && !typeof(UnityEngine.Object).IsAssignableFrom(a_type)
            && !typeof(Delegate).IsAssignableFrom(a_type);
    }
}
