/*
 * Converts a fixed set of NodeCanvas types to and from FullSerializer's dictionary-of-fsData form
 * by reading and writing two fields per type directly. The set is twelve closed BBParameter<T>
 * forms plus NodeCanvas.Framework.CanvasGroup. Each converter class stands alone and repeats one
 * pattern: a lazily built static default instance whose matching field is handed to
 * SerializeMember next to the live value, an fsAotVersionInfo listing the two members with their
 * JSON keys and declared storage types, and a CreateInstance that returns a fresh object for
 * DoDeserialize to fill. Serializing and deserializing visit the members in the same fixed order.
 * Each folds every member's fsResult into one, so a failure on the first member does not stop the
 * second from being processed.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using UnityEngine;
  using NodeCanvas.Framework;
  /// <summary>
  /// Handles only the exact type BBParameter&lt;List&lt;string&gt;&gt;. The type argument of
  /// fsDirectConverter fixes the model type that DoSerialize, DoDeserialize and CreateInstance are
  /// typed against, and fsIAotConverter adds the VersionInfo description.
  /// </summary>
  public class NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_string___DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<string>>>, fsIAotConverter {
    /// <summary>
    /// Backing store for defaultModel. It stays null until the first serialization reads the
    /// property, then is kept for the life of the program and shared by every instance of this
    /// converter.
    /// </summary>
    private static NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<string>> _defaultModel;
    private static NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<string>> defaultModel {
      get {
        // On the first read this builds one instance with the parameterless constructor, and every
        // later read returns that same object. Callers must treat it as read-only, because any
        // change to its fields would alter the reference value used by every later serialize call.
        if (_defaultModel == null) {
          _defaultModel = new NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<string>>();
        }
        return _defaultModel;
      }
    }
    /// <summary>
    /// Describes the member layout this converter reads and writes. Each entry pairs a field name
    /// with its JSON key (identical here) and the field's declared type as text.
    /// IsConstructorPublic agrees with CreateInstance, which calls the public parameterless
    /// constructor.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
      IsConstructorPublic = true,
      Members = new fsAotVersionInfo.Member[] {
        new fsAotVersionInfo.Member(){MemberName = "_value", JsonName = "_value", StorageType = "System.Collections.Generic.List<string>" },
        new fsAotVersionInfo.Member(){MemberName = "_name", JsonName = "_name", StorageType = "string" }
      }
    };
    /// <summary>
    /// Explicit interface implementation, so the description is reachable only through an
    /// fsIAotConverter reference and not through the converter's own members.
    /// </summary>
    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get {
        return _versionInfo;
      }
    }
    /// <summary>
    /// Writes the two fields into the serialized dictionary under keys equal to their field names,
    /// first _value and then _name.
    /// </summary>
    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<string>> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
      // Starts from success. Each += below merges one member's result into it, so a failed member
      // makes the combined result a failure while the other member is still processed.
      fsResult result = fsResult.Success;
      // Reads the static property through the class name because the local of the same name
      // shadows it. On the very first call this lookup is what triggers the one-time creation.
      NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<string>> defaultModel = NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_string___DirectConverter.defaultModel;
      // The fifth argument is the default instance's _value, passed alongside the live value so
      // SerializeMember has a reference value for this field. The null second argument names no
      // converter override.
      result += SerializeMember<System.Collections.Generic.List<string>>(serialized, null, "_value", model._value, defaultModel._value, false);
      result += SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
      return result;
    }
    /// <summary>
    /// Fills an existing model from the dictionary rather than building one. The instance passed in
    /// by reference is the one CreateInstance produced.
    /// </summary>
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<string>> model) {
      fsResult result = fsResult.Success;
      System.Collections.Generic.List<string> __v__value = model._value;
      // Because the local is passed as out, DeserializeMember must assign it before returning. The
      // next line copies that value into the field without looking at the merged result, so the
      // field is overwritten even when this member's read fails.
      result += DeserializeMember<System.Collections.Generic.List<string>>(data, null, "_value", out __v__value);
      model._value = __v__value;
      string __v__name = model._name;
      // _name is read after _value and regardless of its outcome, with the same out-then-assign
      // steps.
      result += DeserializeMember<string>(data, null, "_name", out __v__name);
      model._name = __v__name;
      return result;
    }
    /// <summary>
    /// Ignores both the JSON data and the requested storage type and always returns a new, empty
    /// BBParameter&lt;List&lt;string&gt;&gt;. Its fields are set afterwards by DoDeserialize.
    /// </summary>
    public override object CreateInstance(fsData data, System.Type storageType) {
      return new NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<string>>();
    }
  }
  /// <summary>
  /// Same two-field pattern for BBParameter&lt;List&lt;StringLink&gt;&gt;. The list's elements are
  /// not handled here; the whole list goes to SerializeMember and DeserializeMember as a single
  /// member value.
  /// </summary>
  public class NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_StringLink___DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<StringLink>>>, fsIAotConverter {
    private static NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<StringLink>> _defaultModel;
    private static NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<StringLink>> defaultModel {
      get {
        // Built on the first DoSerialize call only. DoDeserialize never reads defaultModel, so a
        // converter used only for loading never creates it.
        if (_defaultModel == null) {
          _defaultModel = new NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<StringLink>>();
        }
        return _defaultModel;
      }
    }
    /// <summary>
    /// StorageType must stay in step with the field's declared type and with the generic argument
    /// used in the SerializeMember and DeserializeMember calls below whenever the field type
    /// changes.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
      IsConstructorPublic = true,
      Members = new fsAotVersionInfo.Member[] {
        new fsAotVersionInfo.Member(){MemberName = "_value", JsonName = "_value", StorageType = "System.Collections.Generic.List<StringLink>" },
        new fsAotVersionInfo.Member(){MemberName = "_name", JsonName = "_name", StorageType = "string" }
      }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get {
        return _versionInfo;
      }
    }
    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<StringLink>> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
      fsResult result = fsResult.Success;
      NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<StringLink>> defaultModel = NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_StringLink___DirectConverter.defaultModel;
      // Entries are added in the order _value, then _name. DoDeserialize does not depend on that
      // order, because it looks each member up by key.
      result += SerializeMember<System.Collections.Generic.List<StringLink>>(serialized, null, "_value", model._value, defaultModel._value, false);
      result += SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
      return result;
    }
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<StringLink>> model) {
      fsResult result = fsResult.Success;
      System.Collections.Generic.List<StringLink> __v__value = model._value;
      // A missing "_value" key is dealt with inside DeserializeMember. Whatever it returns through
      // out still replaces model._value on the next line.
      result += DeserializeMember<System.Collections.Generic.List<StringLink>>(data, null, "_value", out __v__value);
      model._value = __v__value;
      string __v__name = model._name;
      result += DeserializeMember<string>(data, null, "_name", out __v__name);
      model._name = __v__name;
      return result;
    }
    /// <summary>
    /// Returns a new instance on each call and never the shared default model, so deserialized
    /// objects do not alias the reference values used during serialization.
    /// </summary>
    public override object CreateInstance(fsData data, System.Type storageType) {
      return new NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<StringLink>>();
    }
  }
  /// <summary>
  /// Converter for BBParameter&lt;List&lt;TrialOutcomeLink&gt;&gt;. The single-value
  /// BBParameter&lt;TrialOutcomeLink&gt; converter further down uses the same two keys, so the JSON
  /// of the two differs only in what sits under "_value".
  /// </summary>
  public class NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_TrialOutcomeLink___DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<TrialOutcomeLink>>>, fsIAotConverter {
    private static NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<TrialOutcomeLink>> _defaultModel;
    private static NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<TrialOutcomeLink>> defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<TrialOutcomeLink>>();
        }
        return _defaultModel;
      }
    }
    /// <summary>
    /// Two entries, in the same order as the SerializeMember calls. JsonName equals MemberName, so
    /// the dictionary keys are the C# field names.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
      IsConstructorPublic = true,
      Members = new fsAotVersionInfo.Member[] {
        new fsAotVersionInfo.Member(){MemberName = "_value", JsonName = "_value", StorageType = "System.Collections.Generic.List<TrialOutcomeLink>" },
        new fsAotVersionInfo.Member(){MemberName = "_name", JsonName = "_name", StorageType = "string" }
      }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get {
        return _versionInfo;
      }
    }
    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<TrialOutcomeLink>> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
      fsResult result = fsResult.Success;
      // Fetched once per call, so both SerializeMember calls take their reference values from the
      // same object.
      NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<TrialOutcomeLink>> defaultModel = NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_TrialOutcomeLink___DirectConverter.defaultModel;
      result += SerializeMember<System.Collections.Generic.List<TrialOutcomeLink>>(serialized, null, "_value", model._value, defaultModel._value, false);
      result += SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
      return result;
    }
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<TrialOutcomeLink>> model) {
      fsResult result = fsResult.Success;
      System.Collections.Generic.List<TrialOutcomeLink> __v__value = model._value;
      // The generic argument has to equal the field's declared type, because the out local is
      // assigned straight to model._value.
      result += DeserializeMember<System.Collections.Generic.List<TrialOutcomeLink>>(data, null, "_value", out __v__value);
      model._value = __v__value;
      string __v__name = model._name;
      result += DeserializeMember<string>(data, null, "_name", out __v__name);
      model._name = __v__name;
      return result;
    }
    public override object CreateInstance(fsData data, System.Type storageType) {
      // The data argument is never inspected, so the created object's type is fixed whatever the
      // JSON holds.
      return new NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<TrialOutcomeLink>>();
    }
  }
  /// <summary>
  /// Converter for BBParameter&lt;List&lt;UnityEngine.Vector2&gt;&gt;. Vector2 is a Unity struct,
  /// so the list stores copies, and converting each element is left to SerializeMember and
  /// DeserializeMember.
  /// </summary>
  public class NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_UnityEngine_Vector2___DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>>, fsIAotConverter {
    private static NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>> _defaultModel;
    private static NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>> defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>();
        }
        return _defaultModel;
      }
    }
    /// <summary>
    /// StorageType spells the element type with its namespace, UnityEngine.Vector2, matching the
    /// type argument used in the field access and calls below.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
      IsConstructorPublic = true,
      Members = new fsAotVersionInfo.Member[] {
        new fsAotVersionInfo.Member(){MemberName = "_value", JsonName = "_value", StorageType = "System.Collections.Generic.List<UnityEngine.Vector2>" },
        new fsAotVersionInfo.Member(){MemberName = "_name", JsonName = "_name", StorageType = "string" }
      }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get {
        return _versionInfo;
      }
    }
    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
      fsResult result = fsResult.Success;
      NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>> defaultModel = NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_UnityEngine_Vector2___DirectConverter.defaultModel;
      // Both results are added to result even if the first fails. For example, a failing _value
      // and a succeeding _name still give a failed combined result.
      result += SerializeMember<System.Collections.Generic.List<UnityEngine.Vector2>>(serialized, null, "_value", model._value, defaultModel._value, false);
      result += SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
      return result;
    }
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>> model) {
      fsResult result = fsResult.Success;
      System.Collections.Generic.List<UnityEngine.Vector2> __v__value = model._value;
      // Afterwards model._value holds what DeserializeMember assigned through out, replacing
      // whatever list the model held before.
      result += DeserializeMember<System.Collections.Generic.List<UnityEngine.Vector2>>(data, null, "_value", out __v__value);
      model._value = __v__value;
      string __v__name = model._name;
      result += DeserializeMember<string>(data, null, "_name", out __v__name);
      model._name = __v__name;
      return result;
    }
    public override object CreateInstance(fsData data, System.Type storageType) {
      // No shared state is used here; each call returns a separate object.
      return new NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>();
    }
  }
  /// <summary>
  /// Converter for BBParameter&lt;System.Collections.IList&gt;, whose value is declared only as the
  /// non-generic IList interface.
  /// </summary>
  public class NodeCanvas_Framework_BBParameter_System_Collections_IList__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<System.Collections.IList>>, fsIAotConverter {
    private static NodeCanvas.Framework.BBParameter<System.Collections.IList> _defaultModel;
    private static NodeCanvas.Framework.BBParameter<System.Collections.IList> defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new NodeCanvas.Framework.BBParameter<System.Collections.IList>();
        }
        return _defaultModel;
      }
    }
    /// <summary>
    /// StorageType records the declared interface type System.Collections.IList, not the concrete
    /// runtime type of whatever list the parameter holds at the moment.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
      IsConstructorPublic = true,
      Members = new fsAotVersionInfo.Member[] {
        new fsAotVersionInfo.Member(){MemberName = "_value", JsonName = "_value", StorageType = "System.Collections.IList" },
        new fsAotVersionInfo.Member(){MemberName = "_name", JsonName = "_name", StorageType = "string" }
      }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get {
        return _versionInfo;
      }
    }
    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<System.Collections.IList> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
      fsResult result = fsResult.Success;
      NodeCanvas.Framework.BBParameter<System.Collections.IList> defaultModel = NodeCanvas_Framework_BBParameter_System_Collections_IList__DirectConverter.defaultModel;
      // SerializeMember receives IList, the field's declared type, as its type argument. How the
      // concrete list behind the interface is written is decided inside SerializeMember.
      result += SerializeMember<System.Collections.IList>(serialized, null, "_value", model._value, defaultModel._value, false);
      result += SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
      return result;
    }
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<System.Collections.IList> model) {
      fsResult result = fsResult.Success;
      System.Collections.IList __v__value = model._value;
      // The out local is typed IList, so anything DeserializeMember assigns must implement IList
      // to reach model._value.
      result += DeserializeMember<System.Collections.IList>(data, null, "_value", out __v__value);
      model._value = __v__value;
      string __v__name = model._name;
      result += DeserializeMember<string>(data, null, "_name", out __v__name);
      model._name = __v__name;
      return result;
    }
    public override object CreateInstance(fsData data, System.Type storageType) {
      // Creates the parameter wrapper only; its IList value is left to whatever DeserializeMember
      // assigns.
      return new NodeCanvas.Framework.BBParameter<System.Collections.IList>();
    }
  }
  /// <summary>
  /// Converter for BBParameter&lt;object&gt;. Its _value can hold any value, so converting it rests
  /// wholly on SerializeMember&lt;object&gt; and DeserializeMember&lt;object&gt;.
  /// </summary>
  public class NodeCanvas_Framework_BBParameter_System_Object__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<object>>, fsIAotConverter {
    private static NodeCanvas.Framework.BBParameter<object> _defaultModel;
    private static NodeCanvas.Framework.BBParameter<object> defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new NodeCanvas.Framework.BBParameter<object>();
        }
        return _defaultModel;
      }
    }
    /// <summary>
    /// The declared storage type is written as System.Object, the CLR name of object, whereas the
    /// _name entry uses the C# keyword string.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
      IsConstructorPublic = true,
      Members = new fsAotVersionInfo.Member[] {
        new fsAotVersionInfo.Member(){MemberName = "_value", JsonName = "_value", StorageType = "System.Object" },
        new fsAotVersionInfo.Member(){MemberName = "_name", JsonName = "_name", StorageType = "string" }
      }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get {
        return _versionInfo;
      }
    }
    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<object> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
      fsResult result = fsResult.Success;
      NodeCanvas.Framework.BBParameter<object> defaultModel = NodeCanvas_Framework_BBParameter_System_Object__DirectConverter.defaultModel;
      // The live and default values are both passed as object. For a value type held in the field,
      // they arrive boxed.
      result += SerializeMember<object>(serialized, null, "_value", model._value, defaultModel._value, false);
      result += SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
      return result;
    }
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<object> model) {
      fsResult result = fsResult.Success;
      object __v__value = model._value;
      // The result is stored as object without a cast, so any deserialized value, including a
      // boxed value type, fits the field.
      result += DeserializeMember<object>(data, null, "_value", out __v__value);
      model._value = __v__value;
      string __v__name = model._name;
      result += DeserializeMember<string>(data, null, "_name", out __v__name);
      model._name = __v__name;
      return result;
    }
    public override object CreateInstance(fsData data, System.Type storageType) {
      // Always a BBParameter<object>, regardless of the storageType argument.
      return new NodeCanvas.Framework.BBParameter<object>();
    }
  }
  /// <summary>
  /// Converter for BBParameter&lt;TeamType&gt;. TeamType is used exactly as declared, and nothing
  /// here relies on it beyond being the field's type.
  /// </summary>
  public class NodeCanvas_Framework_BBParameter_TeamType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<TeamType>>, fsIAotConverter {
    private static NodeCanvas.Framework.BBParameter<TeamType> _defaultModel;
    private static NodeCanvas.Framework.BBParameter<TeamType> defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new NodeCanvas.Framework.BBParameter<TeamType>();
        }
        return _defaultModel;
      }
    }
    /// <summary>
    /// StorageType TeamType is written without a namespace, matching how the type is named in this
    /// file's code.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
      IsConstructorPublic = true,
      Members = new fsAotVersionInfo.Member[] {
        new fsAotVersionInfo.Member(){MemberName = "_value", JsonName = "_value", StorageType = "TeamType" },
        new fsAotVersionInfo.Member(){MemberName = "_name", JsonName = "_name", StorageType = "string" }
      }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get {
        return _versionInfo;
      }
    }
    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<TeamType> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
      fsResult result = fsResult.Success;
      NodeCanvas.Framework.BBParameter<TeamType> defaultModel = NodeCanvas_Framework_BBParameter_TeamType__DirectConverter.defaultModel;
      // Passes the default instance's _value next to the live one. The first call through this
      // line's preceding lookup builds that shared default instance.
      result += SerializeMember<TeamType>(serialized, null, "_value", model._value, defaultModel._value, false);
      result += SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
      return result;
    }
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<TeamType> model) {
      fsResult result = fsResult.Success;
      // The local is typed TeamType, so the deserialized value lands in model._value with no
      // conversion step in this method.
      TeamType __v__value = model._value;
      result += DeserializeMember<TeamType>(data, null, "_value", out __v__value);
      model._value = __v__value;
      string __v__name = model._name;
      result += DeserializeMember<string>(data, null, "_name", out __v__name);
      model._name = __v__name;
      return result;
    }
    public override object CreateInstance(fsData data, System.Type storageType) {
      // Fresh instance each call, produced with the public parameterless constructor recorded in
      // _versionInfo.
      return new NodeCanvas.Framework.BBParameter<TeamType>();
    }
  }
  /// <summary>
  /// Converter for BBParameter&lt;Trial.StatusType&gt;, a type nested in Trial. The same dotted
  /// name appears in the StorageType string below.
  /// </summary>
  public class NodeCanvas_Framework_BBParameter_Trial_StatusType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<Trial.StatusType>>, fsIAotConverter {
    private static NodeCanvas.Framework.BBParameter<Trial.StatusType> _defaultModel;
    private static NodeCanvas.Framework.BBParameter<Trial.StatusType> defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new NodeCanvas.Framework.BBParameter<Trial.StatusType>();
        }
        return _defaultModel;
      }
    }
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
      IsConstructorPublic = true,
      Members = new fsAotVersionInfo.Member[] {
        new fsAotVersionInfo.Member(){MemberName = "_value", JsonName = "_value", StorageType = "Trial.StatusType" },
        new fsAotVersionInfo.Member(){MemberName = "_name", JsonName = "_name", StorageType = "string" }
      }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get {
        return _versionInfo;
      }
    }
    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<Trial.StatusType> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
      fsResult result = fsResult.Success;
      NodeCanvas.Framework.BBParameter<Trial.StatusType> defaultModel = NodeCanvas_Framework_BBParameter_Trial_StatusType__DirectConverter.defaultModel;
      // Same fixed order as the other converters: _value is passed first with its default-instance
      // counterpart, then _name.
      result += SerializeMember<Trial.StatusType>(serialized, null, "_value", model._value, defaultModel._value, false);
      result += SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
      return result;
    }
    /// <summary>
    /// Looks up each key independently with no early return, so JSON holding only "_name" still
    /// reaches the second call.
    /// </summary>
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<Trial.StatusType> model) {
      fsResult result = fsResult.Success;
      Trial.StatusType __v__value = model._value;
      result += DeserializeMember<Trial.StatusType>(data, null, "_value", out __v__value);
      model._value = __v__value;
      string __v__name = model._name;
      result += DeserializeMember<string>(data, null, "_name", out __v__name);
      model._name = __v__name;
      return result;
    }
    public override object CreateInstance(fsData data, System.Type storageType) {
      // Returns a new object without inspecting data, so a missing or empty JSON object still
      // yields an instance for DoDeserialize to fill.
      return new NodeCanvas.Framework.BBParameter<Trial.StatusType>();
    }
  }
  /// <summary>
  /// Converter for BBParameter&lt;TrialOutcomeLink&gt;, holding one TrialOutcomeLink rather than a
  /// list of them.
  /// </summary>
  public class NodeCanvas_Framework_BBParameter_TrialOutcomeLink__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<TrialOutcomeLink>>, fsIAotConverter {
    private static NodeCanvas.Framework.BBParameter<TrialOutcomeLink> _defaultModel;
    private static NodeCanvas.Framework.BBParameter<TrialOutcomeLink> defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new NodeCanvas.Framework.BBParameter<TrialOutcomeLink>();
        }
        return _defaultModel;
      }
    }
    /// <summary>
    /// If a field is added to the model and should be persisted, it needs an entry here as well as
    /// matching calls in DoSerialize and DoDeserialize.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
      IsConstructorPublic = true,
      Members = new fsAotVersionInfo.Member[] {
        new fsAotVersionInfo.Member(){MemberName = "_value", JsonName = "_value", StorageType = "TrialOutcomeLink" },
        new fsAotVersionInfo.Member(){MemberName = "_name", JsonName = "_name", StorageType = "string" }
      }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get {
        return _versionInfo;
      }
    }
    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<TrialOutcomeLink> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
      fsResult result = fsResult.Success;
      NodeCanvas.Framework.BBParameter<TrialOutcomeLink> defaultModel = NodeCanvas_Framework_BBParameter_TrialOutcomeLink__DirectConverter.defaultModel;
      // The default instance's _value is read once per call from the shared static object built on
      // first use.
      result += SerializeMember<TrialOutcomeLink>(serialized, null, "_value", model._value, defaultModel._value, false);
      result += SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
      return result;
    }
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<TrialOutcomeLink> model) {
      fsResult result = fsResult.Success;
      TrialOutcomeLink __v__value = model._value;
      // model._value takes whatever DeserializeMember assigns through out, regardless of the
      // merged result so far.
      result += DeserializeMember<TrialOutcomeLink>(data, null, "_value", out __v__value);
      model._value = __v__value;
      string __v__name = model._name;
      result += DeserializeMember<string>(data, null, "_name", out __v__name);
      model._name = __v__name;
      return result;
    }
    public override object CreateInstance(fsData data, System.Type storageType) {
      // Ignores storageType, so asking for a subtype still yields exactly
      // BBParameter<TrialOutcomeLink>.
      return new NodeCanvas.Framework.BBParameter<TrialOutcomeLink>();
    }
  }
  /// <summary>
  /// Converter for BBParameter&lt;UnityEngine.Vector2&gt;. Because Vector2 is a struct, the live
  /// and default _value are passed as copies, and the SerializeMember call cannot alter either
  /// instance's field.
  /// </summary>
  public class NodeCanvas_Framework_BBParameter_UnityEngine_Vector2__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>>, fsIAotConverter {
    private static NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> _defaultModel;
    private static NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>();
        }
        return _defaultModel;
      }
    }
    /// <summary>
    /// The single-value entry names UnityEngine.Vector2 directly, unlike the list form, which wraps
    /// it in List&lt;&gt;.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
      IsConstructorPublic = true,
      Members = new fsAotVersionInfo.Member[] {
        new fsAotVersionInfo.Member(){MemberName = "_value", JsonName = "_value", StorageType = "UnityEngine.Vector2" },
        new fsAotVersionInfo.Member(){MemberName = "_name", JsonName = "_name", StorageType = "string" }
      }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get {
        return _versionInfo;
      }
    }
    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
      fsResult result = fsResult.Success;
      NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> defaultModel = NodeCanvas_Framework_BBParameter_UnityEngine_Vector2__DirectConverter.defaultModel;
      // Copies of both Vector2 values are handed over here. The default model's copy comes from
      // the shared instance created on the first serialize.
      result += SerializeMember<UnityEngine.Vector2>(serialized, null, "_value", model._value, defaultModel._value, false);
      result += SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
      return result;
    }
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> model) {
      fsResult result = fsResult.Success;
      // The struct returned through out is copied into model._value as a whole; its components are
      // not merged with the prior value.
      UnityEngine.Vector2 __v__value = model._value;
      result += DeserializeMember<UnityEngine.Vector2>(data, null, "_value", out __v__value);
      model._value = __v__value;
      string __v__name = model._name;
      result += DeserializeMember<string>(data, null, "_name", out __v__name);
      model._name = __v__name;
      return result;
    }
    public override object CreateInstance(fsData data, System.Type storageType) {
      // New wrapper per call; the Vector2 value inside is set only when DoDeserialize copies it
      // in.
      return new NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>();
    }
  }
  /// <summary>
  /// Converter for BBParameter&lt;Voice.Trigger&gt;, a type nested in Voice, following the same
  /// two-field pattern.
  /// </summary>
  public class NodeCanvas_Framework_BBParameter_Voice_Trigger__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<Voice.Trigger>>, fsIAotConverter {
    private static NodeCanvas.Framework.BBParameter<Voice.Trigger> _defaultModel;
    private static NodeCanvas.Framework.BBParameter<Voice.Trigger> defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new NodeCanvas.Framework.BBParameter<Voice.Trigger>();
        }
        return _defaultModel;
      }
    }
    /// <summary>
    /// Member names, JSON keys and StorageType strings here must match the BBParameter field names
    /// _value and _name exactly, since the methods below access those fields by name.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
      IsConstructorPublic = true,
      Members = new fsAotVersionInfo.Member[] {
        new fsAotVersionInfo.Member(){MemberName = "_value", JsonName = "_value", StorageType = "Voice.Trigger" },
        new fsAotVersionInfo.Member(){MemberName = "_name", JsonName = "_name", StorageType = "string" }
      }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get {
        return _versionInfo;
      }
    }
    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<Voice.Trigger> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
      fsResult result = fsResult.Success;
      NodeCanvas.Framework.BBParameter<Voice.Trigger> defaultModel = NodeCanvas_Framework_BBParameter_Voice_Trigger__DirectConverter.defaultModel;
      // Each member's fsResult is merged into result, and the merged value is what the caller
      // receives.
      result += SerializeMember<Voice.Trigger>(serialized, null, "_value", model._value, defaultModel._value, false);
      result += SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
      return result;
    }
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<Voice.Trigger> model) {
      fsResult result = fsResult.Success;
      Voice.Trigger __v__value = model._value;
      // Deserialized in the same order as it was serialized, though lookup is by key.
      result += DeserializeMember<Voice.Trigger>(data, null, "_value", out __v__value);
      model._value = __v__value;
      string __v__name = model._name;
      result += DeserializeMember<string>(data, null, "_name", out __v__name);
      model._name = __v__name;
      return result;
    }
    public override object CreateInstance(fsData data, System.Type storageType) {
      // Returns a new BBParameter<Voice.Trigger>, never the shared default instance.
      return new NodeCanvas.Framework.BBParameter<Voice.Trigger>();
    }
  }
  /// <summary>
  /// Converter for BBParameter&lt;WheelSpinTask.SHUFFLE_TYPE&gt;, a type nested in WheelSpinTask,
  /// used here as declared.
  /// </summary>
  public class NodeCanvas_Framework_BBParameter_WheelSpinTask_SHUFFLE_TYPE__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<WheelSpinTask.SHUFFLE_TYPE>>, fsIAotConverter {
    private static NodeCanvas.Framework.BBParameter<WheelSpinTask.SHUFFLE_TYPE> _defaultModel;
    private static NodeCanvas.Framework.BBParameter<WheelSpinTask.SHUFFLE_TYPE> defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new NodeCanvas.Framework.BBParameter<WheelSpinTask.SHUFFLE_TYPE>();
        }
        return _defaultModel;
      }
    }
    /// <summary>
    /// Records WheelSpinTask.SHUFFLE_TYPE as the storage type of _value and string for _name.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
      IsConstructorPublic = true,
      Members = new fsAotVersionInfo.Member[] {
        new fsAotVersionInfo.Member(){MemberName = "_value", JsonName = "_value", StorageType = "WheelSpinTask.SHUFFLE_TYPE" },
        new fsAotVersionInfo.Member(){MemberName = "_name", JsonName = "_name", StorageType = "string" }
      }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get {
        return _versionInfo;
      }
    }
    protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<WheelSpinTask.SHUFFLE_TYPE> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
      fsResult result = fsResult.Success;
      NodeCanvas.Framework.BBParameter<WheelSpinTask.SHUFFLE_TYPE> defaultModel = NodeCanvas_Framework_BBParameter_WheelSpinTask_SHUFFLE_TYPE__DirectConverter.defaultModel;
      // Passes the live and default _value with no converter override; the default comes from the
      // lazily created static instance.
      result += SerializeMember<WheelSpinTask.SHUFFLE_TYPE>(serialized, null, "_value", model._value, defaultModel._value, false);
      result += SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
      return result;
    }
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<WheelSpinTask.SHUFFLE_TYPE> model) {
      fsResult result = fsResult.Success;
      WheelSpinTask.SHUFFLE_TYPE __v__value = model._value;
      // The local's type must stay identical to the field's type, because it is assigned back with
      // no cast.
      result += DeserializeMember<WheelSpinTask.SHUFFLE_TYPE>(data, null, "_value", out __v__value);
      model._value = __v__value;
      string __v__name = model._name;
      result += DeserializeMember<string>(data, null, "_name", out __v__name);
      model._name = __v__name;
      return result;
    }
    public override object CreateInstance(fsData data, System.Type storageType) {
      // Ignores both arguments and always returns a new, empty
      // BBParameter<WheelSpinTask.SHUFFLE_TYPE>.
      return new NodeCanvas.Framework.BBParameter<WheelSpinTask.SHUFFLE_TYPE>();
    }
  }
  /// <summary>
  /// Converts NodeCanvas.Framework.CanvasGroup. The full namespace is used because the usings bring
  /// in both UnityEngine and NodeCanvas.Framework, UnityEngine also declares a CanvasGroup, and the
  /// short name would therefore be ambiguous.
  /// </summary>
  public class NodeCanvas_Framework_CanvasGroup_DirectConverter : fsDirectConverter<NodeCanvas.Framework.CanvasGroup>, fsIAotConverter {
    private static NodeCanvas.Framework.CanvasGroup _defaultModel;
    private static NodeCanvas.Framework.CanvasGroup defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new NodeCanvas.Framework.CanvasGroup();
        }
        return _defaultModel;
      }
    }
    /// <summary>
    /// Unlike the BBParameter converters, the two members are name (string) and rect
    /// (UnityEngine.Rect). Their JSON keys again equal the field names.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
      IsConstructorPublic = true,
      Members = new fsAotVersionInfo.Member[] {
        new fsAotVersionInfo.Member(){MemberName = "name", JsonName = "name", StorageType = "string" },
        new fsAotVersionInfo.Member(){MemberName = "rect", JsonName = "rect", StorageType = "UnityEngine.Rect" }
      }
    };
    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get {
        return _versionInfo;
      }
    }
    protected override fsResult DoSerialize(NodeCanvas.Framework.CanvasGroup model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
      fsResult result = fsResult.Success;
      NodeCanvas.Framework.CanvasGroup defaultModel = NodeCanvas_Framework_CanvasGroup_DirectConverter.defaultModel;
      // name is passed first, with the shared default instance's name as its reference value.
      result += SerializeMember<string>(serialized, null, "name", model.name, defaultModel.name, false);
      // rect is a Unity Rect struct, so both the live and default values are passed as copies.
      result += SerializeMember<UnityEngine.Rect>(serialized, null, "rect", model.rect, defaultModel.rect, false);
      return result;
    }
    /// <summary>
    /// Reads name before rect. Both are written back unconditionally from their out locals, so a
    /// failed read still replaces the field.
    /// </summary>
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.CanvasGroup model) {
      fsResult result = fsResult.Success;
      string __v__name = model.name;
      result += DeserializeMember<string>(data, null, "name", out __v__name);
      model.name = __v__name;
      UnityEngine.Rect __v__rect = model.rect;
      result += DeserializeMember<UnityEngine.Rect>(data, null, "rect", out __v__rect);
      model.rect = __v__rect;
      return result;
    }
    public override object CreateInstance(fsData data, System.Type storageType) {
      // Always a new CanvasGroup from the public parameterless constructor, as IsConstructorPublic
      // records; DoDeserialize then sets name and rect.
      return new NodeCanvas.Framework.CanvasGroup();
    }
  }
}
