/*
 * Thirteen FullSerializer direct converters, one for each closed BBParameter<T> type, read and
 * write a parameter's _value and _name fields without reflection. Each class follows the same
 * path. The serializer asks CreateInstance for an empty BBParameter, then DoDeserialize copies the
 * "_value" and "_name" entries of the JSON object into it. DoSerialize writes those two fields
 * back out, passing along the matching fields of a lazily built static default instance. Every
 * converter also exposes, through fsIAotConverter.VersionInfo, the member names, JSON keys and
 * storage type names it is built around, and each class keeps its own default instance rather than
 * sharing one.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
/// <summary>
/// Converter for BBParameter&lt;AIClassType&gt;. The generic argument of fsDirectConverter is what
/// binds it to this exact closed type, so each other T in this file needs its own class.
/// </summary>
public class NodeCanvas_Framework_BBParameter_AIClassType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<AIClassType>>, fsIAotConverter {
    /// <summary>
    /// Describes the two members this converter handles. IsConstructorPublic records that the
    /// parameterless constructor used by CreateInstance and defaultModel is public. The MemberName
    /// and JsonName strings must stay equal to the keys passed to SerializeMember and
    /// DeserializeMember below, or this description and the JSON actually produced would disagree.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[] {
            new fsAotVersionInfo.Member {
                // Member name and JSON key are identical, so the JSON object uses the field names
                // as they are. StorageType holds the value's type as text, not as a Type object.
                MemberName = "_value",
                JsonName = "_value",
                StorageType = "AIClassType",
            },
            new fsAotVersionInfo.Member {
                MemberName = "_name",
                JsonName = "_name",
                StorageType = "string",
            },
        }
    };
    /// <summary>
    /// Explicit interface implementation: the version info is only reachable through an
    /// fsIAotConverter reference, not as a public member of the converter class.
    /// </summary>
    fsAotVersionInfo fsIAotConverter.VersionInfo {
        get {
            return _versionInfo;
        }
    }
    /// <summary>
    /// Backing field for defaultModel. Being static, it is shared by every instance of this
    /// converter class, but not with the other converter classes in this file.
    /// </summary>
    static NodeCanvas.Framework.BBParameter<AIClassType> _defaultModel;
    static NodeCanvas.Framework.BBParameter<AIClassType> defaultModel {
        get {
            // Built on first read rather than in a static initializer, so no default BBParameter
            // is constructed until DoSerialize first asks for one. Once built, the same instance
            // is returned on every later call.
            if (_defaultModel == null) {
                _defaultModel = new NodeCanvas.Framework.BBParameter<AIClassType>();
            }
            return _defaultModel;
        }
    }

    /// <summary>
    /// Adds one entry per field to the dictionary that becomes the JSON object, _value first and
    /// then _name. The model's fields are only read here, never changed.
    /// </summary>
    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<AIClassType> model, Dictionary<string, fsData> serialized) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;
        // Fetched once so that both SerializeMember calls receive fields of the same default
        // instance.
        var defaults = defaultModel;

        // The matching field of the freshly constructed default model is passed alongside the live
        // value. The null passes no override converter type, and the trailing false is passed the
        // same way for both members.
        fieldResult = SerializeMember(serialized, null, "_value", model._value, defaults._value, false);
        // Results are merged with += instead of returning early. A failure on _value still lets
        // _name be written, and the returned result carries the outcome of both calls.
        result += fieldResult;
        fieldResult = SerializeMember(serialized, null, "_name", model._name, defaults._name, false);
        result += fieldResult;
        return result;
    }

    /// <summary>
    /// Fills an existing model in place through the ref parameter. Only _value and _name are
    /// touched, so any other state keeps whatever the instance already held, normally what
    /// CreateInstance's constructor set.
    /// </summary>
    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<AIClassType> model) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;

        
        // The local starts out holding the model's current value. Whatever DeserializeMember
        // leaves in it is then written back, so the model never receives an unassigned value.
        var p0 = model._value;
        fieldResult = DeserializeMember(data, null, "_value", ref p0);
        // Assigned back whether or not fieldResult reports success.
        model._value = p0;
        // As in DoSerialize, a failure reading _value does not stop _name from being read; both
        // results end up in the returned fsResult.
        result += fieldResult;
        
        var p1 = model._name;
        fieldResult = DeserializeMember(data, null, "_name", ref p1);
        model._name = p1;
        result += fieldResult;

        return result;
    }

    /// <summary>
    /// Ignores both the JSON data and storageType and always returns a new
    /// BBParameter&lt;AIClassType&gt;. DoDeserialize then fills that instance.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
        return new NodeCanvas.Framework.BBParameter<AIClassType>();
    }
}
/// <summary>
/// Converter for BBParameter&lt;bool&gt;, with the same two-member layout and the same serialize
/// and deserialize order as the AIClassType converter above.
/// </summary>
public class NodeCanvas_Framework_BBParameter_bool__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<bool>>, fsIAotConverter {
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[] {
            new fsAotVersionInfo.Member {
                MemberName = "_value",
                JsonName = "_value",
                StorageType = "bool",
            },
            new fsAotVersionInfo.Member {
                MemberName = "_name",
                JsonName = "_name",
                StorageType = "string",
            },
        }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
        get {
            return _versionInfo;
        }
    }
    /// <summary>
    /// Static per converter class, so this default is separate from the default models of the other
    /// converters.
    /// </summary>
    static NodeCanvas.Framework.BBParameter<bool> _defaultModel;
    static NodeCanvas.Framework.BBParameter<bool> defaultModel {
        get {
            if (_defaultModel == null) {
                _defaultModel = new NodeCanvas.Framework.BBParameter<bool>();
            }
            return _defaultModel;
        }
    }

    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<bool> model, Dictionary<string, fsData> serialized) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;
        var defaults = defaultModel;

        // The false from a fresh BBParameter<bool> is not what gets passed here; it is whatever
        // the default instance's _value holds after its constructor runs.
        fieldResult = SerializeMember(serialized, null, "_value", model._value, defaults._value, false);
        result += fieldResult;
        fieldResult = SerializeMember(serialized, null, "_name", model._name, defaults._name, false);
        result += fieldResult;
        return result;
    }

    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<bool> model) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;

        
        // Copy-in, deserialize, copy-out: the local lets DeserializeMember work on a ref while the
        // model's field is assigned only once, after the call.
        var p0 = model._value;
        fieldResult = DeserializeMember(data, null, "_value", ref p0);
        model._value = p0;
        result += fieldResult;
        
        var p1 = model._name;
        fieldResult = DeserializeMember(data, null, "_name", ref p1);
        model._name = p1;
        result += fieldResult;

        return result;
    }

    /// <summary>
    /// Always a new instance, whatever the incoming data says.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
        return new NodeCanvas.Framework.BBParameter<bool>();
    }
}
/// <summary>
/// Converter for BBParameter&lt;CardContainer&gt;. The member list, default handling and error
/// merging match the converters above.
/// </summary>
public class NodeCanvas_Framework_BBParameter_CardContainer__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<CardContainer>>, fsIAotConverter {
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[] {
            new fsAotVersionInfo.Member {
                MemberName = "_value",
                JsonName = "_value",
                StorageType = "CardContainer",
            },
            new fsAotVersionInfo.Member {
                MemberName = "_name",
                JsonName = "_name",
                StorageType = "string",
            },
        }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
        get {
            return _versionInfo;
        }
    }
    static NodeCanvas.Framework.BBParameter<CardContainer> _defaultModel;
    static NodeCanvas.Framework.BBParameter<CardContainer> defaultModel {
        get {
            // Lazy creation: the first DoSerialize call builds the default, and every later call
            // reuses it.
            if (_defaultModel == null) {
                _defaultModel = new NodeCanvas.Framework.BBParameter<CardContainer>();
            }
            return _defaultModel;
        }
    }

    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<CardContainer> model, Dictionary<string, fsData> serialized) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;
        var defaults = defaultModel;

        // _value is always handled before _name, and both are attempted even when the first fails.
        fieldResult = SerializeMember(serialized, null, "_value", model._value, defaults._value, false);
        result += fieldResult;
        fieldResult = SerializeMember(serialized, null, "_name", model._name, defaults._name, false);
        result += fieldResult;
        return result;
    }

    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<CardContainer> model) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;

        
        var p0 = model._value;
        // DeserializeMember receives the JSON dictionary together with the key "_value". That key
        // has to match the JsonName in _versionInfo.
        fieldResult = DeserializeMember(data, null, "_value", ref p0);
        model._value = p0;
        result += fieldResult;
        
        var p1 = model._name;
        fieldResult = DeserializeMember(data, null, "_name", ref p1);
        model._name = p1;
        result += fieldResult;

        return result;
    }

    /// <summary>
    /// The returned object is typed as object, but it is always a BBParameter&lt;CardContainer&gt;,
    /// which DoDeserialize then fills.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
        return new NodeCanvas.Framework.BBParameter<CardContainer>();
    }
}
/// <summary>
/// Converter for BBParameter&lt;CardLink&gt;, following the same pattern.
/// </summary>
public class NodeCanvas_Framework_BBParameter_CardLink__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<CardLink>>, fsIAotConverter {
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[] {
            new fsAotVersionInfo.Member {
                MemberName = "_value",
                JsonName = "_value",
                StorageType = "CardLink",
            },
            new fsAotVersionInfo.Member {
                MemberName = "_name",
                JsonName = "_name",
                StorageType = "string",
            },
        }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
        get {
            return _versionInfo;
        }
    }
    static NodeCanvas.Framework.BBParameter<CardLink> _defaultModel;
    static NodeCanvas.Framework.BBParameter<CardLink> defaultModel {
        get {
            // Checked against null on each read, so the default is built at most once per
            // converter class in single-threaded use.
            if (_defaultModel == null) {
                _defaultModel = new NodeCanvas.Framework.BBParameter<CardLink>();
            }
            return _defaultModel;
        }
    }

    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<CardLink> model, Dictionary<string, fsData> serialized) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;
        var defaults = defaultModel;

        // Both the live and default _value are handed to SerializeMember; the default comes from
        // the shared static instance, never from the model.
        fieldResult = SerializeMember(serialized, null, "_value", model._value, defaults._value, false);
        result += fieldResult;
        fieldResult = SerializeMember(serialized, null, "_name", model._name, defaults._name, false);
        result += fieldResult;
        return result;
    }

    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<CardLink> model) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;

        
        var p0 = model._value;
        // On return, p0 holds whatever DeserializeMember produced; the next line stores it back
        // into the model.
        fieldResult = DeserializeMember(data, null, "_value", ref p0);
        model._value = p0;
        result += fieldResult;
        
        var p1 = model._name;
        fieldResult = DeserializeMember(data, null, "_name", ref p1);
        model._name = p1;
        result += fieldResult;

        return result;
    }

    /// <summary>
    /// Constructs with the public parameterless constructor that IsConstructorPublic describes.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
        return new NodeCanvas.Framework.BBParameter<CardLink>();
    }
}
/// <summary>
/// Converter for BBParameter&lt;CardMarkLink&gt;, same structure as the converters above.
/// </summary>
public class NodeCanvas_Framework_BBParameter_CardMarkLink__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<CardMarkLink>>, fsIAotConverter {
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[] {
            new fsAotVersionInfo.Member {
                MemberName = "_value",
                JsonName = "_value",
                StorageType = "CardMarkLink",
            },
            new fsAotVersionInfo.Member {
                MemberName = "_name",
                JsonName = "_name",
                StorageType = "string",
            },
        }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
        get {
            return _versionInfo;
        }
    }
    /// <summary>
    /// One shared default BBParameter&lt;CardMarkLink&gt; for this converter class.
    /// </summary>
    static NodeCanvas.Framework.BBParameter<CardMarkLink> _defaultModel;
    static NodeCanvas.Framework.BBParameter<CardMarkLink> defaultModel {
        get {
            if (_defaultModel == null) {
                _defaultModel = new NodeCanvas.Framework.BBParameter<CardMarkLink>();
            }
            return _defaultModel;
        }
    }

    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<CardMarkLink> model, Dictionary<string, fsData> serialized) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;
        var defaults = defaultModel;

        // The returned fsResult combines both member results, so for example a failure on _value
        // alone still yields a failed overall result that also covers _name.
        fieldResult = SerializeMember(serialized, null, "_value", model._value, defaults._value, false);
        result += fieldResult;
        fieldResult = SerializeMember(serialized, null, "_name", model._name, defaults._name, false);
        result += fieldResult;
        return result;
    }

    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<CardMarkLink> model) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;

        
        var p0 = model._value;
        // Reads the "_value" entry; the same key is used in DoSerialize, so a round trip through
        // this converter keeps the field.
        fieldResult = DeserializeMember(data, null, "_value", ref p0);
        model._value = p0;
        result += fieldResult;
        
        var p1 = model._name;
        fieldResult = DeserializeMember(data, null, "_name", ref p1);
        model._name = p1;
        result += fieldResult;

        return result;
    }

    /// <summary>
    /// CreateInstance and DoDeserialize work as a pair: this creates the empty object, the other
    /// fills _value and _name.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
        return new NodeCanvas.Framework.BBParameter<CardMarkLink>();
    }
}
/// <summary>
/// Converter for BBParameter&lt;CardRarity&gt;, same two-field layout.
/// </summary>
public class NodeCanvas_Framework_BBParameter_CardRarity__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<CardRarity>>, fsIAotConverter {
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[] {
            new fsAotVersionInfo.Member {
                MemberName = "_value",
                JsonName = "_value",
                StorageType = "CardRarity",
            },
            new fsAotVersionInfo.Member {
                MemberName = "_name",
                JsonName = "_name",
                StorageType = "string",
            },
        }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
        get {
            return _versionInfo;
        }
    }
    static NodeCanvas.Framework.BBParameter<CardRarity> _defaultModel;
    static NodeCanvas.Framework.BBParameter<CardRarity> defaultModel {
        get {
            // First access builds the default; later accesses return the cached one.
            if (_defaultModel == null) {
                _defaultModel = new NodeCanvas.Framework.BBParameter<CardRarity>();
            }
            return _defaultModel;
        }
    }

    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<CardRarity> model, Dictionary<string, fsData> serialized) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;
        var defaults = defaultModel;

        // Same order as every converter here: _value, then _name, each passed with its default
        // counterpart.
        fieldResult = SerializeMember(serialized, null, "_value", model._value, defaults._value, false);
        result += fieldResult;
        fieldResult = SerializeMember(serialized, null, "_name", model._name, defaults._name, false);
        result += fieldResult;
        return result;
    }

    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<CardRarity> model) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;

        
        var p0 = model._value;
        // The local p0 carries the current _value in and the deserialized value out.
        fieldResult = DeserializeMember(data, null, "_value", ref p0);
        model._value = p0;
        result += fieldResult;
        
        var p1 = model._name;
        fieldResult = DeserializeMember(data, null, "_name", ref p1);
        model._name = p1;
        result += fieldResult;

        return result;
    }

    /// <summary>
    /// Ignores data and storageType and returns a new BBParameter&lt;CardRarity&gt;.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
        return new NodeCanvas.Framework.BBParameter<CardRarity>();
    }
}
/// <summary>
/// Converter for BBParameter&lt;CardSetLink&gt;, built the same way as the converters above.
/// </summary>
public class NodeCanvas_Framework_BBParameter_CardSetLink__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<CardSetLink>>, fsIAotConverter {
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[] {
            new fsAotVersionInfo.Member {
                MemberName = "_value",
                JsonName = "_value",
                StorageType = "CardSetLink",
            },
            new fsAotVersionInfo.Member {
                MemberName = "_name",
                JsonName = "_name",
                StorageType = "string",
            },
        }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
        get {
            return _versionInfo;
        }
    }
    static NodeCanvas.Framework.BBParameter<CardSetLink> _defaultModel;
    static NodeCanvas.Framework.BBParameter<CardSetLink> defaultModel {
        get {
            // Lazy, cached default instance for this converter class only.
            if (_defaultModel == null) {
                _defaultModel = new NodeCanvas.Framework.BBParameter<CardSetLink>();
            }
            return _defaultModel;
        }
    }

    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<CardSetLink> model, Dictionary<string, fsData> serialized) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;
        var defaults = defaultModel;

        // Results from both SerializeMember calls are merged with += rather than stopping at the
        // first failure.
        fieldResult = SerializeMember(serialized, null, "_value", model._value, defaults._value, false);
        result += fieldResult;
        fieldResult = SerializeMember(serialized, null, "_name", model._name, defaults._name, false);
        result += fieldResult;
        return result;
    }

    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<CardSetLink> model) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;

        
        var p0 = model._value;
        // Deserializes "_value" into the local copy, which is then written back to the model.
        fieldResult = DeserializeMember(data, null, "_value", ref p0);
        model._value = p0;
        result += fieldResult;
        
        var p1 = model._name;
        fieldResult = DeserializeMember(data, null, "_name", ref p1);
        model._name = p1;
        result += fieldResult;

        return result;
    }

    /// <summary>
    /// Always returns a fresh BBParameter&lt;CardSetLink&gt;.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
        return new NodeCanvas.Framework.BBParameter<CardSetLink>();
    }
}
/// <summary>
/// Converter for BBParameter&lt;CardType&gt;, identical in structure to the converters above.
/// </summary>
public class NodeCanvas_Framework_BBParameter_CardType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<CardType>>, fsIAotConverter {
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[] {
            new fsAotVersionInfo.Member {
                MemberName = "_value",
                JsonName = "_value",
                StorageType = "CardType",
            },
            new fsAotVersionInfo.Member {
                MemberName = "_name",
                JsonName = "_name",
                StorageType = "string",
            },
        }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
        get {
            return _versionInfo;
        }
    }
    static NodeCanvas.Framework.BBParameter<CardType> _defaultModel;
    static NodeCanvas.Framework.BBParameter<CardType> defaultModel {
        get {
            // Created only when first needed by DoSerialize.
            if (_defaultModel == null) {
                _defaultModel = new NodeCanvas.Framework.BBParameter<CardType>();
            }
            return _defaultModel;
        }
    }

    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<CardType> model, Dictionary<string, fsData> serialized) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;
        var defaults = defaultModel;

        // The default's _value is passed alongside the model's _value, in the same argument
        // positions as every other converter here.
        fieldResult = SerializeMember(serialized, null, "_value", model._value, defaults._value, false);
        result += fieldResult;
        fieldResult = SerializeMember(serialized, null, "_name", model._name, defaults._name, false);
        result += fieldResult;
        return result;
    }

    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<CardType> model) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;

        
        var p0 = model._value;
        // Copy-in, deserialize, copy-out, as in the other converters.
        fieldResult = DeserializeMember(data, null, "_value", ref p0);
        model._value = p0;
        result += fieldResult;
        
        var p1 = model._name;
        fieldResult = DeserializeMember(data, null, "_name", ref p1);
        model._name = p1;
        result += fieldResult;

        return result;
    }

    /// <summary>
    /// Returns a new BBParameter&lt;CardType&gt; regardless of its arguments.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
        return new NodeCanvas.Framework.BBParameter<CardType>();
    }
}
/// <summary>
/// Converter for BBParameter&lt;ChanceType&gt;, same pattern.
/// </summary>
public class NodeCanvas_Framework_BBParameter_ChanceType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<ChanceType>>, fsIAotConverter {
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[] {
            new fsAotVersionInfo.Member {
                MemberName = "_value",
                JsonName = "_value",
                StorageType = "ChanceType",
            },
            new fsAotVersionInfo.Member {
                MemberName = "_name",
                JsonName = "_name",
                StorageType = "string",
            },
        }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
        get {
            return _versionInfo;
        }
    }
    static NodeCanvas.Framework.BBParameter<ChanceType> _defaultModel;
    static NodeCanvas.Framework.BBParameter<ChanceType> defaultModel {
        get {
            // Single lazily built default instance for this converter class.
            if (_defaultModel == null) {
                _defaultModel = new NodeCanvas.Framework.BBParameter<ChanceType>();
            }
            return _defaultModel;
        }
    }

    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<ChanceType> model, Dictionary<string, fsData> serialized) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;
        var defaults = defaultModel;

        // _value is written first, then _name; the merged result is returned.
        fieldResult = SerializeMember(serialized, null, "_value", model._value, defaults._value, false);
        result += fieldResult;
        fieldResult = SerializeMember(serialized, null, "_name", model._name, defaults._name, false);
        result += fieldResult;
        return result;
    }

    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<ChanceType> model) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;

        
        var p0 = model._value;
        // "_value" is read into p0, starting from the model's current value.
        fieldResult = DeserializeMember(data, null, "_value", ref p0);
        model._value = p0;
        result += fieldResult;
        
        var p1 = model._name;
        fieldResult = DeserializeMember(data, null, "_name", ref p1);
        model._name = p1;
        result += fieldResult;

        return result;
    }

    /// <summary>
    /// Always a new instance; DoDeserialize fills it afterwards.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
        return new NodeCanvas.Framework.BBParameter<ChanceType>();
    }
}
/// <summary>
/// Converter for BBParameter&lt;CombatEncounter.ObjectiveRequirementType&gt;. The class name
/// flattens the dot of the nested type into an underscore.
/// </summary>
public class NodeCanvas_Framework_BBParameter_CombatEncounter_ObjectiveRequirementType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<CombatEncounter.ObjectiveRequirementType>>, fsIAotConverter {
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[] {
            new fsAotVersionInfo.Member {
                MemberName = "_value",
                JsonName = "_value",
                StorageType = "CombatEncounter.ObjectiveRequirementType",
            },
            new fsAotVersionInfo.Member {
                MemberName = "_name",
                JsonName = "_name",
                StorageType = "string",
            },
        }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
        get {
            return _versionInfo;
        }
    }
    static NodeCanvas.Framework.BBParameter<CombatEncounter.ObjectiveRequirementType> _defaultModel;
    static NodeCanvas.Framework.BBParameter<CombatEncounter.ObjectiveRequirementType> defaultModel {
        get {
            // The default uses the same nested closed type as the converter's generic argument.
            if (_defaultModel == null) {
                _defaultModel = new NodeCanvas.Framework.BBParameter<CombatEncounter.ObjectiveRequirementType>();
            }
            return _defaultModel;
        }
    }

    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<CombatEncounter.ObjectiveRequirementType> model, Dictionary<string, fsData> serialized) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;
        var defaults = defaultModel;

        // Same two SerializeMember calls as elsewhere, with the nested enum-or-class value as
        // _value.
        fieldResult = SerializeMember(serialized, null, "_value", model._value, defaults._value, false);
        result += fieldResult;
        fieldResult = SerializeMember(serialized, null, "_name", model._name, defaults._name, false);
        result += fieldResult;
        return result;
    }

    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<CombatEncounter.ObjectiveRequirementType> model) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;

        
        var p0 = model._value;
        // The local p0 has the nested type, so DeserializeMember is resolved for that type through
        // its generic argument.
        fieldResult = DeserializeMember(data, null, "_value", ref p0);
        model._value = p0;
        result += fieldResult;
        
        var p1 = model._name;
        fieldResult = DeserializeMember(data, null, "_name", ref p1);
        model._name = p1;
        result += fieldResult;

        return result;
    }

    /// <summary>
    /// Returns a new BBParameter&lt;CombatEncounter.ObjectiveRequirementType&gt;.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
        return new NodeCanvas.Framework.BBParameter<CombatEncounter.ObjectiveRequirementType>();
    }
}
/// <summary>
/// Converter for BBParameter&lt;ConditionTaskCardCompanion.CONDITION_TYPE&gt;, another nested type
/// flattened into the class name.
/// </summary>
public class NodeCanvas_Framework_BBParameter_ConditionTaskCardCompanion_CONDITION_TYPE__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<ConditionTaskCardCompanion.CONDITION_TYPE>>, fsIAotConverter {
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[] {
            new fsAotVersionInfo.Member {
                MemberName = "_value",
                JsonName = "_value",
                StorageType = "ConditionTaskCardCompanion.CONDITION_TYPE",
            },
            new fsAotVersionInfo.Member {
                MemberName = "_name",
                JsonName = "_name",
                StorageType = "string",
            },
        }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
        get {
            return _versionInfo;
        }
    }
    static NodeCanvas.Framework.BBParameter<ConditionTaskCardCompanion.CONDITION_TYPE> _defaultModel;
    static NodeCanvas.Framework.BBParameter<ConditionTaskCardCompanion.CONDITION_TYPE> defaultModel {
        get {
            // Lazy default for this nested closed type, shared within this converter class.
            if (_defaultModel == null) {
                _defaultModel = new NodeCanvas.Framework.BBParameter<ConditionTaskCardCompanion.CONDITION_TYPE>();
            }
            return _defaultModel;
        }
    }

    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<ConditionTaskCardCompanion.CONDITION_TYPE> model, Dictionary<string, fsData> serialized) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;
        var defaults = defaultModel;

        // _value, then _name, each with the matching default field and with all results merged.
        fieldResult = SerializeMember(serialized, null, "_value", model._value, defaults._value, false);
        result += fieldResult;
        fieldResult = SerializeMember(serialized, null, "_name", model._name, defaults._name, false);
        result += fieldResult;
        return result;
    }

    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<ConditionTaskCardCompanion.CONDITION_TYPE> model) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;

        
        var p0 = model._value;
        // Copy-in, deserialize, copy-out for _value.
        fieldResult = DeserializeMember(data, null, "_value", ref p0);
        model._value = p0;
        result += fieldResult;
        
        var p1 = model._name;
        fieldResult = DeserializeMember(data, null, "_name", ref p1);
        model._name = p1;
        result += fieldResult;

        return result;
    }

    /// <summary>
    /// Always a fresh instance of the nested closed type.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
        return new NodeCanvas.Framework.BBParameter<ConditionTaskCardCompanion.CONDITION_TYPE>();
    }
}
/// <summary>
/// Converter for BBParameter&lt;ConditionTaskMonsterDeckData.DeckType&gt;, again a nested type.
/// </summary>
public class NodeCanvas_Framework_BBParameter_ConditionTaskMonsterDeckData_DeckType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<ConditionTaskMonsterDeckData.DeckType>>, fsIAotConverter {
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[] {
            new fsAotVersionInfo.Member {
                MemberName = "_value",
                JsonName = "_value",
                StorageType = "ConditionTaskMonsterDeckData.DeckType",
            },
            new fsAotVersionInfo.Member {
                MemberName = "_name",
                JsonName = "_name",
                StorageType = "string",
            },
        }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
        get {
            return _versionInfo;
        }
    }
    static NodeCanvas.Framework.BBParameter<ConditionTaskMonsterDeckData.DeckType> _defaultModel;
    static NodeCanvas.Framework.BBParameter<ConditionTaskMonsterDeckData.DeckType> defaultModel {
        get {
            // Built once, on first use by DoSerialize.
            if (_defaultModel == null) {
                _defaultModel = new NodeCanvas.Framework.BBParameter<ConditionTaskMonsterDeckData.DeckType>();
            }
            return _defaultModel;
        }
    }

    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<ConditionTaskMonsterDeckData.DeckType> model, Dictionary<string, fsData> serialized) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;
        var defaults = defaultModel;

        // Writes both members and merges their results, as every converter in this file does.
        fieldResult = SerializeMember(serialized, null, "_value", model._value, defaults._value, false);
        result += fieldResult;
        fieldResult = SerializeMember(serialized, null, "_name", model._name, defaults._name, false);
        result += fieldResult;
        return result;
    }

    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<ConditionTaskMonsterDeckData.DeckType> model) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;

        
        var p0 = model._value;
        // Deserializes "_value" into the local, which is then written back.
        fieldResult = DeserializeMember(data, null, "_value", ref p0);
        model._value = p0;
        result += fieldResult;
        
        var p1 = model._name;
        fieldResult = DeserializeMember(data, null, "_name", ref p1);
        model._name = p1;
        result += fieldResult;

        return result;
    }

    /// <summary>
    /// Returns a new BBParameter&lt;ConditionTaskMonsterDeckData.DeckType&gt;.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
        return new NodeCanvas.Framework.BBParameter<ConditionTaskMonsterDeckData.DeckType>();
    }
}
/// <summary>
/// Converter for BBParameter&lt;CreatureType&gt;, the last one here and the same two-field pattern.
/// </summary>
public class NodeCanvas_Framework_BBParameter_CreatureType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<CreatureType>>, fsIAotConverter {
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[] {
            new fsAotVersionInfo.Member {
                MemberName = "_value",
                JsonName = "_value",
                StorageType = "CreatureType",
            },
            new fsAotVersionInfo.Member {
                MemberName = "_name",
                JsonName = "_name",
                StorageType = "string",
            },
        }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
        get {
            return _versionInfo;
        }
    }
    static NodeCanvas.Framework.BBParameter<CreatureType> _defaultModel;
    static NodeCanvas.Framework.BBParameter<CreatureType> defaultModel {
        get {
            // Lazy default, cached in this converter class's own static field.
            if (_defaultModel == null) {
                _defaultModel = new NodeCanvas.Framework.BBParameter<CreatureType>();
            }
            return _defaultModel;
        }
    }

    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<CreatureType> model, Dictionary<string, fsData> serialized) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;
        var defaults = defaultModel;

        // The same order as the other converters: _value and then _name, each with its default
        // counterpart.
        fieldResult = SerializeMember(serialized, null, "_value", model._value, defaults._value, false);
        result += fieldResult;
        fieldResult = SerializeMember(serialized, null, "_name", model._name, defaults._name, false);
        result += fieldResult;
        return result;
    }

    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<CreatureType> model) {
        var result = fsResult.Success;
        var fieldResult = fsResult.Success;

        
        var p0 = model._value;
        // Reads "_value" into p0, seeded with the model's current value.
        fieldResult = DeserializeMember(data, null, "_value", ref p0);
        model._value = p0;
        result += fieldResult;
        
        var p1 = model._name;
        fieldResult = DeserializeMember(data, null, "_name", ref p1);
        model._name = p1;
        result += fieldResult;

        return result;
    }

    /// <summary>
    /// Ignores data and storageType and always returns a new BBParameter&lt;CreatureType&gt; for
    /// DoDeserialize to fill.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
        return new NodeCanvas.Framework.BBParameter<CreatureType>();
    }
}
}
