/*
 * Provides FullSerializer direct converters for thirteen closed BBParameter<T> types. Each
 * converter reads and writes exactly two fields, _value and _name, to and from a JSON object
 * dictionary without reflection. Every converter follows the same path: CreateInstance builds an
 * empty parameter through its public parameterless constructor, DoDeserialize fills _value and
 * _name from the dictionary, and DoSerialize writes them back under the same keys. Each class also
 * carries an fsAotVersionInfo, exposed through fsIAotConverter, that records the member names,
 * JSON keys and storage type names it handles. A lazily built static default instance per class
 * supplies the default values passed alongside each member when serializing.
 */
using System;
using System.Collections.Generic;


		namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
			/// <summary>
			/// Converter for BBParameter&lt;Keyword&gt;. The class name spells that closed type
			/// with dots turned into underscores and a double underscore before DirectConverter,
			/// and the fsDirectConverter base ties it to that one exact type.
			/// </summary>
			public class NodeCanvas_Framework_BBParameter_Keyword__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<Keyword>>, fsIAotConverter {
				/// <summary>
				/// The constructor is empty, so the only per-instance state is the _versionInfo
				/// field initializer below.
				/// </summary>
				public NodeCanvas_Framework_BBParameter_Keyword__DirectConverter() {
				}
				/// <summary>
				/// Explicit interface implementation: VersionInfo is reachable only through an
				/// fsIAotConverter reference, not through the class type, and it returns the same
				/// object on every call.
				/// </summary>
				fsAotVersionInfo fsIAotConverter.VersionInfo {
					get {
						return this._versionInfo;
					}
				}

				/// <summary>
				/// Member table for BBParameter&lt;Keyword&gt;. Each MemberName and JsonName must
				/// stay equal to the string keys used in DoSerialize and DoDeserialize, or the
				/// recorded layout stops describing the keys actually written. IsConstructorPublic
				/// is true, which matches CreateInstance calling the public parameterless
				/// constructor.
				/// </summary>
				private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
					Members = new fsAotVersionInfo.Member[] {
						new fsAotVersionInfo.Member {
							// The first entry records _value with storage type Keyword and the
							// second records _name as string, in the same order DoSerialize writes
							// them.
							MemberName = "_value",
							JsonName = "_value",
							StorageType = "Keyword",
						},
						new fsAotVersionInfo.Member {
							MemberName = "_name",
							JsonName = "_name",
							StorageType = "string",
						},
					},
					IsConstructorPublic = true,
				};

				/// <summary>
				/// Backing field for the shared default. It is static, so there is one default per
				/// converter class, reused by all its instances.
				/// </summary>
				static NodeCanvas.Framework.BBParameter<Keyword> _defaultModel;
				static NodeCanvas.Framework.BBParameter<Keyword> defaultModel {
					get {
						// The default is created on first use rather than at type load, so the
						// first DoSerialize pays for construction and later calls reuse the same
						// object. Nothing else writes this field, so once set it is not replaced.
						if (_defaultModel == null) {
							_defaultModel = new NodeCanvas.Framework.BBParameter<Keyword>();
						}
						return _defaultModel;
					}
				}

				/// <summary>
				/// Writes both fields into the caller's dictionary under their JSON keys. Each
				/// SerializeMember call also receives the matching field of the default instance,
				/// and the flag labelled skip if default is false.
				/// </summary>
				protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<Keyword> model, Dictionary<string, fsData> serialized) {
					fsResult result = fsResult.Success;
					var defaultInstance = defaultModel;

					// Results are combined with +=, and both calls run whatever the first one
					// returns, so a problem with _value does not stop _name from being written.
					// Example: if _value succeeds and _name fails, result is Success after the
					// first += and carries the failure after the second.
					result += this.SerializeMember<Keyword>(serialized, /* annotation type */ null, "_value", model._value, defaultInstance._value, /* skip if default */ false);
					result += this.SerializeMember<System.String>(serialized, /* annotation type */ null, "_name", model._name, defaultInstance._name, /* skip if default */ false);
					return result;
				}

				/// <summary>
				/// Fills an existing model, normally the one CreateInstance produced, from the
				/// parsed dictionary. The model is passed by ref, but only its fields are assigned
				/// here, so the same object goes back to the caller.
				/// </summary>
				protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<Keyword> model) {
					var result = fsResult.Success;

					{
						// Reading model._value only gives tmp a starting value. Because tmp is an
						// out argument, DeserializeMember must assign it before returning, so on
						// return the field holds whatever that call produced.
						Keyword tmp = model._value;
						result += this.DeserializeMember<Keyword>(data, null, "_value", out tmp);
						// The write-back runs even when the call reported a failure, so a missing
						// or unreadable _value key still overwrites the field.
						model._value = tmp;
					}
					{
						System.String tmp = model._name;
						result += this.DeserializeMember<System.String>(data, null, "_name", out tmp);
						model._name = tmp;
					}

					// By the time the caller sees this merged result, the model has already been
					// modified, including on failure.
					return result;
				}

				/// <summary>
				/// Both the data and storageType arguments are ignored, and a fresh
				/// BBParameter&lt;Keyword&gt; is returned every time, so any other concrete type
				/// the stored data might name is not used here.
				/// </summary>
				public override object CreateInstance(fsData data, Type storageType) {
					return new NodeCanvas.Framework.BBParameter<Keyword>();
				}
			}
		}

		namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
			/// <summary>
			/// Converter for BBParameter&lt;LevelPropAssetBundleLink&gt;, built the same way: two
			/// keys, _value and _name, written and read in that order.
			/// </summary>
			public class NodeCanvas_Framework_BBParameter_LevelPropAssetBundleLink__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<LevelPropAssetBundleLink>>, fsIAotConverter {
				public NodeCanvas_Framework_BBParameter_LevelPropAssetBundleLink__DirectConverter() {
				}
				fsAotVersionInfo fsIAotConverter.VersionInfo {
					get {
						return this._versionInfo;
					}
				}

				/// <summary>
				/// StorageType holds the bare text LevelPropAssetBundleLink. It is a plain string,
				/// so renaming the type or moving it into a namespace does not update it, unlike
				/// the generic arguments elsewhere in this class.
				/// </summary>
				private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
					Members = new fsAotVersionInfo.Member[] {
						new fsAotVersionInfo.Member {
							MemberName = "_value",
							JsonName = "_value",
							StorageType = "LevelPropAssetBundleLink",
						},
						new fsAotVersionInfo.Member {
							MemberName = "_name",
							JsonName = "_name",
							StorageType = "string",
						},
					},
					IsConstructorPublic = true,
				};

				static NodeCanvas.Framework.BBParameter<LevelPropAssetBundleLink> _defaultModel;
				static NodeCanvas.Framework.BBParameter<LevelPropAssetBundleLink> defaultModel {
					get {
						// The parameter built by the parameterless constructor is what this
						// converter treats as the default for both fields.
						if (_defaultModel == null) {
							_defaultModel = new NodeCanvas.Framework.BBParameter<LevelPropAssetBundleLink>();
						}
						return _defaultModel;
					}
				}

				protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<LevelPropAssetBundleLink> model, Dictionary<string, fsData> serialized) {
					fsResult result = fsResult.Success;
					var defaultInstance = defaultModel;

					// The value is written before the name. Because the target is a string-keyed
					// dictionary, this order has no effect on later lookups in DoDeserialize.
					result += this.SerializeMember<LevelPropAssetBundleLink>(serialized, /* annotation type */ null, "_value", model._value, defaultInstance._value, /* skip if default */ false);
					result += this.SerializeMember<System.String>(serialized, /* annotation type */ null, "_name", model._name, defaultInstance._name, /* skip if default */ false);
					return result;
				}

				protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<LevelPropAssetBundleLink> model) {
					var result = fsResult.Success;

					{
						LevelPropAssetBundleLink tmp = model._value;
						result += this.DeserializeMember<LevelPropAssetBundleLink>(data, null, "_value", out tmp);
						model._value = tmp;
					}
					{
						System.String tmp = model._name;
						result += this.DeserializeMember<System.String>(data, null, "_name", out tmp);
						model._name = tmp;
					}

					return result;
				}

				/// <summary>
				/// The object is always constructed through the public parameterless constructor
				/// recorded as IsConstructorPublic, and DoDeserialize fills it afterwards.
				/// </summary>
				public override object CreateInstance(fsData data, Type storageType) {
					return new NodeCanvas.Framework.BBParameter<LevelPropAssetBundleLink>();
				}
			}
		}

		namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
			/// <summary>
			/// Converter for BBParameter&lt;MapLayoutDefinitionLink&gt;. The only type-specific
			/// parts are the generic argument, the StorageType string and the type constructed in
			/// defaultModel and CreateInstance.
			/// </summary>
			public class NodeCanvas_Framework_BBParameter_MapLayoutDefinitionLink__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<MapLayoutDefinitionLink>>, fsIAotConverter {
				public NodeCanvas_Framework_BBParameter_MapLayoutDefinitionLink__DirectConverter() {
				}
				/// <summary>
				/// _versionInfo is an instance field, so each converter instance owns its own
				/// table, built when the converter is constructed.
				/// </summary>
				fsAotVersionInfo fsIAotConverter.VersionInfo {
					get {
						return this._versionInfo;
					}
				}

				private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
					Members = new fsAotVersionInfo.Member[] {
						new fsAotVersionInfo.Member {
							MemberName = "_value",
							JsonName = "_value",
							StorageType = "MapLayoutDefinitionLink",
						},
						new fsAotVersionInfo.Member {
							MemberName = "_name",
							JsonName = "_name",
							StorageType = "string",
						},
					},
					IsConstructorPublic = true,
				};

				static NodeCanvas.Framework.BBParameter<MapLayoutDefinitionLink> _defaultModel;
				static NodeCanvas.Framework.BBParameter<MapLayoutDefinitionLink> defaultModel {
					get {
						// The first call to DoSerialize creates the default
						// MapLayoutDefinitionLink parameter, and every later call reuses it.
						if (_defaultModel == null) {
							_defaultModel = new NodeCanvas.Framework.BBParameter<MapLayoutDefinitionLink>();
						}
						return _defaultModel;
					}
				}

				protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<MapLayoutDefinitionLink> model, Dictionary<string, fsData> serialized) {
					fsResult result = fsResult.Success;
					var defaultInstance = defaultModel;

					// Example: a parameter whose _name is "target" yields a dictionary with two
					// entries, _value holding the fsData SerializeMember makes for the
					// MapLayoutDefinitionLink value and _name holding the fsData for the string
					// target.
					result += this.SerializeMember<MapLayoutDefinitionLink>(serialized, /* annotation type */ null, "_value", model._value, defaultInstance._value, /* skip if default */ false);
					result += this.SerializeMember<System.String>(serialized, /* annotation type */ null, "_name", model._name, defaultInstance._name, /* skip if default */ false);
					return result;
				}

				protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<MapLayoutDefinitionLink> model) {
					var result = fsResult.Success;

					{
						MapLayoutDefinitionLink tmp = model._value;
						result += this.DeserializeMember<MapLayoutDefinitionLink>(data, null, "_value", out tmp);
						// A dictionary without a _value key still reaches this assignment, so the
						// field takes whatever the out argument was set to, and any failure stays
						// in result.
						model._value = tmp;
					}
					{
						System.String tmp = model._name;
						result += this.DeserializeMember<System.String>(data, null, "_name", out tmp);
						model._name = tmp;
					}

					return result;
				}

				/// <summary>
				/// The returned instance starts with constructor values in both fields until
				/// DoDeserialize replaces them.
				/// </summary>
				public override object CreateInstance(fsData data, Type storageType) {
					return new NodeCanvas.Framework.BBParameter<MapLayoutDefinitionLink>();
				}
			}
		}

		namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
			/// <summary>
			/// Converter for BBParameter&lt;MapLayoutMapWall&gt;. Serialization and deserialization
			/// touch only _value and _name; any other state of the parameter is neither written nor
			/// restored by this class.
			/// </summary>
			public class NodeCanvas_Framework_BBParameter_MapLayoutMapWall__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<MapLayoutMapWall>>, fsIAotConverter {
				public NodeCanvas_Framework_BBParameter_MapLayoutMapWall__DirectConverter() {
				}
				fsAotVersionInfo fsIAotConverter.VersionInfo {
					get {
						return this._versionInfo;
					}
				}

				/// <summary>
				/// The two entries here describe the whole payload this converter handles:
				/// MapLayoutMapWall under _value and string under _name.
				/// </summary>
				private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
					Members = new fsAotVersionInfo.Member[] {
						new fsAotVersionInfo.Member {
							MemberName = "_value",
							JsonName = "_value",
							StorageType = "MapLayoutMapWall",
						},
						new fsAotVersionInfo.Member {
							MemberName = "_name",
							JsonName = "_name",
							StorageType = "string",
						},
					},
					IsConstructorPublic = true,
				};

				/// <summary>
				/// The field is static in a non-generic class, so the MapLayoutMapWall default is
				/// shared by every instance of this converter, not by the converters for other
				/// types.
				/// </summary>
				static NodeCanvas.Framework.BBParameter<MapLayoutMapWall> _defaultModel;
				static NodeCanvas.Framework.BBParameter<MapLayoutMapWall> defaultModel {
					get {
						if (_defaultModel == null) {
							_defaultModel = new NodeCanvas.Framework.BBParameter<MapLayoutMapWall>();
						}
						return _defaultModel;
					}
				}

				protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<MapLayoutMapWall> model, Dictionary<string, fsData> serialized) {
					fsResult result = fsResult.Success;
					var defaultInstance = defaultModel;

					// Passing defaultInstance._value gives SerializeMember a reference point for
					// comparison, while the false flag asks it not to drop the key on that basis.
					result += this.SerializeMember<MapLayoutMapWall>(serialized, /* annotation type */ null, "_value", model._value, defaultInstance._value, /* skip if default */ false);
					result += this.SerializeMember<System.String>(serialized, /* annotation type */ null, "_name", model._name, defaultInstance._name, /* skip if default */ false);
					return result;
				}

				protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<MapLayoutMapWall> model) {
					var result = fsResult.Success;

					{
						// The starting value from model._value is overwritten by the out
						// assignment, whatever it was.
						MapLayoutMapWall tmp = model._value;
						result += this.DeserializeMember<MapLayoutMapWall>(data, null, "_value", out tmp);
						model._value = tmp;
					}
					{
						System.String tmp = model._name;
						result += this.DeserializeMember<System.String>(data, null, "_name", out tmp);
						model._name = tmp;
					}

					return result;
				}

				/// <summary>
				/// storageType is not consulted, so requests for any storage type get a
				/// BBParameter&lt;MapLayoutMapWall&gt;.
				/// </summary>
				public override object CreateInstance(fsData data, Type storageType) {
					return new NodeCanvas.Framework.BBParameter<MapLayoutMapWall>();
				}
			}
		}

		namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
			/// <summary>
			/// Converter for BBParameter&lt;MapLayoutSetLink&gt;, with the same two-key layout as
			/// its neighbours.
			/// </summary>
			public class NodeCanvas_Framework_BBParameter_MapLayoutSetLink__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<MapLayoutSetLink>>, fsIAotConverter {
				public NodeCanvas_Framework_BBParameter_MapLayoutSetLink__DirectConverter() {
				}
				fsAotVersionInfo fsIAotConverter.VersionInfo {
					get {
						return this._versionInfo;
					}
				}

				/// <summary>
				/// If a field is added to what this converter writes, a matching Member entry, a
				/// SerializeMember call and a DeserializeMember block all have to be added together
				/// to keep the three in step.
				/// </summary>
				private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
					Members = new fsAotVersionInfo.Member[] {
						new fsAotVersionInfo.Member {
							MemberName = "_value",
							JsonName = "_value",
							StorageType = "MapLayoutSetLink",
						},
						new fsAotVersionInfo.Member {
							MemberName = "_name",
							JsonName = "_name",
							StorageType = "string",
						},
					},
					IsConstructorPublic = true,
				};

				static NodeCanvas.Framework.BBParameter<MapLayoutSetLink> _defaultModel;
				static NodeCanvas.Framework.BBParameter<MapLayoutSetLink> defaultModel {
					get {
						// A null default is what triggers construction, so the
						// BBParameter<MapLayoutSetLink> default is built at most once per
						// converter class under sequential calls.
						if (_defaultModel == null) {
							_defaultModel = new NodeCanvas.Framework.BBParameter<MapLayoutSetLink>();
						}
						return _defaultModel;
					}
				}

				protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<MapLayoutSetLink> model, Dictionary<string, fsData> serialized) {
					fsResult result = fsResult.Success;
					var defaultInstance = defaultModel;

					// Both keys are written unconditionally, so the output dictionary for this
					// type always gains _value and _name, each of which may carry a failure in
					// result.
					result += this.SerializeMember<MapLayoutSetLink>(serialized, /* annotation type */ null, "_value", model._value, defaultInstance._value, /* skip if default */ false);
					result += this.SerializeMember<System.String>(serialized, /* annotation type */ null, "_name", model._name, defaultInstance._name, /* skip if default */ false);
					return result;
				}

				protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<MapLayoutSetLink> model) {
					var result = fsResult.Success;

					{
						// Reads MapLayoutSetLink from the _value key into tmp, then copies it to
						// the field.
						MapLayoutSetLink tmp = model._value;
						result += this.DeserializeMember<MapLayoutSetLink>(data, null, "_value", out tmp);
						model._value = tmp;
					}
					{
						System.String tmp = model._name;
						result += this.DeserializeMember<System.String>(data, null, "_name", out tmp);
						model._name = tmp;
					}

					return result;
				}

				/// <summary>
				/// A new parameter is made for each deserialization, so two deserialized objects
				/// never share an instance through this method.
				/// </summary>
				public override object CreateInstance(fsData data, Type storageType) {
					return new NodeCanvas.Framework.BBParameter<MapLayoutSetLink>();
				}
			}
		}

		namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
			/// <summary>
			/// Converter for BBParameter&lt;MapLayoutSlot&gt;, registered by type through its
			/// fsDirectConverter base like the other classes in this namespace.
			/// </summary>
			public class NodeCanvas_Framework_BBParameter_MapLayoutSlot__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<MapLayoutSlot>>, fsIAotConverter {
				public NodeCanvas_Framework_BBParameter_MapLayoutSlot__DirectConverter() {
				}
				fsAotVersionInfo fsIAotConverter.VersionInfo {
					get {
						return this._versionInfo;
					}
				}

				/// <summary>
				/// Member and JSON names are identical for both fields here, so the JSON keys
				/// mirror the field names _value and _name exactly.
				/// </summary>
				private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
					Members = new fsAotVersionInfo.Member[] {
						new fsAotVersionInfo.Member {
							MemberName = "_value",
							JsonName = "_value",
							StorageType = "MapLayoutSlot",
						},
						new fsAotVersionInfo.Member {
							MemberName = "_name",
							JsonName = "_name",
							StorageType = "string",
						},
					},
					IsConstructorPublic = true,
				};

				static NodeCanvas.Framework.BBParameter<MapLayoutSlot> _defaultModel;
				static NodeCanvas.Framework.BBParameter<MapLayoutSlot> defaultModel {
					get {
						// Until the first serialization, _defaultModel is null and no
						// MapLayoutSlot parameter has been created.
						if (_defaultModel == null) {
							_defaultModel = new NodeCanvas.Framework.BBParameter<MapLayoutSlot>();
						}
						return _defaultModel;
					}
				}

				protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<MapLayoutSlot> model, Dictionary<string, fsData> serialized) {
					fsResult result = fsResult.Success;
					var defaultInstance = defaultModel;

					// Both arguments labelled annotation type are null, so no per-member converter
					// override is requested for _value or _name.
					result += this.SerializeMember<MapLayoutSlot>(serialized, /* annotation type */ null, "_value", model._value, defaultInstance._value, /* skip if default */ false);
					result += this.SerializeMember<System.String>(serialized, /* annotation type */ null, "_name", model._name, defaultInstance._name, /* skip if default */ false);
					return result;
				}

				protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<MapLayoutSlot> model) {
					var result = fsResult.Success;

					{
						MapLayoutSlot tmp = model._value;
						// The second argument is null here as well, matching the serialize side.
						result += this.DeserializeMember<MapLayoutSlot>(data, null, "_value", out tmp);
						model._value = tmp;
					}
					{
						System.String tmp = model._name;
						result += this.DeserializeMember<System.String>(data, null, "_name", out tmp);
						model._name = tmp;
					}

					return result;
				}

				/// <summary>
				/// The data argument is available, but nothing in it shapes the returned object.
				/// </summary>
				public override object CreateInstance(fsData data, Type storageType) {
					return new NodeCanvas.Framework.BBParameter<MapLayoutSlot>();
				}
			}
		}

		namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
			/// <summary>
			/// Converter for BBParameter&lt;MapWallLink&gt;, following the same create, fill and
			/// write order.
			/// </summary>
			public class NodeCanvas_Framework_BBParameter_MapWallLink__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<MapWallLink>>, fsIAotConverter {
				public NodeCanvas_Framework_BBParameter_MapWallLink__DirectConverter() {
				}
				fsAotVersionInfo fsIAotConverter.VersionInfo {
					get {
						return this._versionInfo;
					}
				}

				/// <summary>
				/// The StorageType MapWallLink names the type the _value key is written and read
				/// as, by SerializeMember&lt;MapWallLink&gt; and
				/// DeserializeMember&lt;MapWallLink&gt;.
				/// </summary>
				private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
					Members = new fsAotVersionInfo.Member[] {
						new fsAotVersionInfo.Member {
							MemberName = "_value",
							JsonName = "_value",
							StorageType = "MapWallLink",
						},
						new fsAotVersionInfo.Member {
							MemberName = "_name",
							JsonName = "_name",
							StorageType = "string",
						},
					},
					IsConstructorPublic = true,
				};

				static NodeCanvas.Framework.BBParameter<MapWallLink> _defaultModel;
				static NodeCanvas.Framework.BBParameter<MapWallLink> defaultModel {
					get {
						if (_defaultModel == null) {
							_defaultModel = new NodeCanvas.Framework.BBParameter<MapWallLink>();
						}
						return _defaultModel;
					}
				}

				protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<MapWallLink> model, Dictionary<string, fsData> serialized) {
					fsResult result = fsResult.Success;
					var defaultInstance = defaultModel;

					// Adding a failed member result to result keeps result in a failed state for
					// the rest of the method, yet the _name call on the next line still runs.
					result += this.SerializeMember<MapWallLink>(serialized, /* annotation type */ null, "_value", model._value, defaultInstance._value, /* skip if default */ false);
					result += this.SerializeMember<System.String>(serialized, /* annotation type */ null, "_name", model._name, defaultInstance._name, /* skip if default */ false);
					return result;
				}

				protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<MapWallLink> model) {
					var result = fsResult.Success;

					{
						MapWallLink tmp = model._value;
						result += this.DeserializeMember<MapWallLink>(data, null, "_value", out tmp);
						// Overwrites the MapWallLink field with the deserialized value, which can
						// differ from what the object held before.
						model._value = tmp;
					}
					{
						System.String tmp = model._name;
						result += this.DeserializeMember<System.String>(data, null, "_name", out tmp);
						model._name = tmp;
					}

					return result;
				}

				/// <summary>
				/// Because construction uses only the parameterless constructor, any state the
				/// stored JSON holds beyond _value and _name never reaches the new object.
				/// </summary>
				public override object CreateInstance(fsData data, Type storageType) {
					return new NodeCanvas.Framework.BBParameter<MapWallLink>();
				}
			}
		}

		namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
			/// <summary>
			/// Converter for BBParameter&lt;MonsterDeckData&gt;. DoDeserialize relies on
			/// CreateInstance, or the caller, to supply a non-null model, since it reads
			/// model._value before anything else.
			/// </summary>
			public class NodeCanvas_Framework_BBParameter_MonsterDeckData__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<MonsterDeckData>>, fsIAotConverter {
				public NodeCanvas_Framework_BBParameter_MonsterDeckData__DirectConverter() {
				}
				fsAotVersionInfo fsIAotConverter.VersionInfo {
					get {
						return this._versionInfo;
					}
				}

				/// <summary>
				/// IsConstructorPublic describes the constructor CreateInstance uses for
				/// MonsterDeckData parameters, the public parameterless one.
				/// </summary>
				private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
					Members = new fsAotVersionInfo.Member[] {
						new fsAotVersionInfo.Member {
							MemberName = "_value",
							JsonName = "_value",
							StorageType = "MonsterDeckData",
						},
						new fsAotVersionInfo.Member {
							MemberName = "_name",
							JsonName = "_name",
							StorageType = "string",
						},
					},
					IsConstructorPublic = true,
				};

				static NodeCanvas.Framework.BBParameter<MonsterDeckData> _defaultModel;
				static NodeCanvas.Framework.BBParameter<MonsterDeckData> defaultModel {
					get {
						if (_defaultModel == null) {
							// Only this getter assigns the static default, so callers cannot
							// substitute a different MonsterDeckData default from outside the
							// class.
							_defaultModel = new NodeCanvas.Framework.BBParameter<MonsterDeckData>();
						}
						return _defaultModel;
					}
				}

				protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<MonsterDeckData> model, Dictionary<string, fsData> serialized) {
					fsResult result = fsResult.Success;
					var defaultInstance = defaultModel;

					// The default MonsterDeckData value is read from the shared instance and is
					// only passed along, so the shared default is not modified here.
					result += this.SerializeMember<MonsterDeckData>(serialized, /* annotation type */ null, "_value", model._value, defaultInstance._value, /* skip if default */ false);
					result += this.SerializeMember<System.String>(serialized, /* annotation type */ null, "_name", model._name, defaultInstance._name, /* skip if default */ false);
					return result;
				}

				protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<MonsterDeckData> model) {
					var result = fsResult.Success;

					{
						MonsterDeckData tmp = model._value;
						result += this.DeserializeMember<MonsterDeckData>(data, null, "_value", out tmp);
						model._value = tmp;
					}
					{
						System.String tmp = model._name;
						// The _name key is read after _value, and each read writes its own field,
						// so a failure on _value does not stop _name from being restored.
						result += this.DeserializeMember<System.String>(data, null, "_name", out tmp);
						model._name = tmp;
					}

					return result;
				}

				/// <summary>
				/// Returns an object typed as object, which the serializer passes back into
				/// DoDeserialize as the model.
				/// </summary>
				public override object CreateInstance(fsData data, Type storageType) {
					return new NodeCanvas.Framework.BBParameter<MonsterDeckData>();
				}
			}
		}

		namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
			/// <summary>
			/// Converter for BBParameter&lt;ObjectiveChannel&gt;, identical in flow to the others
			/// but bound to ObjectiveChannel.
			/// </summary>
			public class NodeCanvas_Framework_BBParameter_ObjectiveChannel__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<ObjectiveChannel>>, fsIAotConverter {
				public NodeCanvas_Framework_BBParameter_ObjectiveChannel__DirectConverter() {
				}
				fsAotVersionInfo fsIAotConverter.VersionInfo {
					get {
						return this._versionInfo;
					}
				}

				/// <summary>
				/// _versionInfo is built once per converter instance and returned as-is, so
				/// mutating it through the interface would affect later reads from the same
				/// converter.
				/// </summary>
				private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
					Members = new fsAotVersionInfo.Member[] {
						new fsAotVersionInfo.Member {
							MemberName = "_value",
							JsonName = "_value",
							StorageType = "ObjectiveChannel",
						},
						new fsAotVersionInfo.Member {
							MemberName = "_name",
							JsonName = "_name",
							StorageType = "string",
						},
					},
					IsConstructorPublic = true,
				};

				static NodeCanvas.Framework.BBParameter<ObjectiveChannel> _defaultModel;
				static NodeCanvas.Framework.BBParameter<ObjectiveChannel> defaultModel {
					get {
						if (_defaultModel == null) {
							// The object created here is an ordinary parameter, with its fields
							// set only by the parameterless constructor.
							_defaultModel = new NodeCanvas.Framework.BBParameter<ObjectiveChannel>();
						}
						return _defaultModel;
					}
				}

				protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<ObjectiveChannel> model, Dictionary<string, fsData> serialized) {
					fsResult result = fsResult.Success;
					var defaultInstance = defaultModel;

					// Serialization reads model._value and model._name directly, so model must not
					// be null when DoSerialize is called.
					result += this.SerializeMember<ObjectiveChannel>(serialized, /* annotation type */ null, "_value", model._value, defaultInstance._value, /* skip if default */ false);
					result += this.SerializeMember<System.String>(serialized, /* annotation type */ null, "_name", model._name, defaultInstance._name, /* skip if default */ false);
					return result;
				}

				protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<ObjectiveChannel> model) {
					var result = fsResult.Success;

					{
						ObjectiveChannel tmp = model._value;
						// tmp is typed as ObjectiveChannel, the same type argument given to
						// DeserializeMember, so the out argument type matches the field type.
						result += this.DeserializeMember<ObjectiveChannel>(data, null, "_value", out tmp);
						model._value = tmp;
					}
					{
						System.String tmp = model._name;
						result += this.DeserializeMember<System.String>(data, null, "_name", out tmp);
						model._name = tmp;
					}

					return result;
				}

				/// <summary>
				/// Each call gives a separate new ObjectiveChannel parameter, independent of the
				/// static default above.
				/// </summary>
				public override object CreateInstance(fsData data, Type storageType) {
					return new NodeCanvas.Framework.BBParameter<ObjectiveChannel>();
				}
			}
		}

		namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
			/// <summary>
			/// Converter for BBParameter&lt;Pendulum.PendulumDifficulty&gt;. The nested type's dot
			/// appears as an underscore in the class name and as a dot in StorageType.
			/// </summary>
			public class NodeCanvas_Framework_BBParameter_Pendulum_PendulumDifficulty__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<Pendulum.PendulumDifficulty>>, fsIAotConverter {
				public NodeCanvas_Framework_BBParameter_Pendulum_PendulumDifficulty__DirectConverter() {
				}
				fsAotVersionInfo fsIAotConverter.VersionInfo {
					get {
						return this._versionInfo;
					}
				}

				private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
					Members = new fsAotVersionInfo.Member[] {
						new fsAotVersionInfo.Member {
							// The storage type is written with its containing type,
							// Pendulum.PendulumDifficulty, the same spelling used in the generic
							// arguments.
							MemberName = "_value",
							JsonName = "_value",
							StorageType = "Pendulum.PendulumDifficulty",
						},
						new fsAotVersionInfo.Member {
							MemberName = "_name",
							JsonName = "_name",
							StorageType = "string",
						},
					},
					IsConstructorPublic = true,
				};

				static NodeCanvas.Framework.BBParameter<Pendulum.PendulumDifficulty> _defaultModel;
				static NodeCanvas.Framework.BBParameter<Pendulum.PendulumDifficulty> defaultModel {
					get {
						if (_defaultModel == null) {
							// The default parameter for Pendulum.PendulumDifficulty is created
							// once and then shared by every serialization through this converter
							// class.
							_defaultModel = new NodeCanvas.Framework.BBParameter<Pendulum.PendulumDifficulty>();
						}
						return _defaultModel;
					}
				}

				protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<Pendulum.PendulumDifficulty> model, Dictionary<string, fsData> serialized) {
					fsResult result = fsResult.Success;
					var defaultInstance = defaultModel;

					// The _value entry holds the difficulty value itself, and the _name entry
					// holds the parameter's name string.
					result += this.SerializeMember<Pendulum.PendulumDifficulty>(serialized, /* annotation type */ null, "_value", model._value, defaultInstance._value, /* skip if default */ false);
					result += this.SerializeMember<System.String>(serialized, /* annotation type */ null, "_name", model._name, defaultInstance._name, /* skip if default */ false);
					return result;
				}

				protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<Pendulum.PendulumDifficulty> model) {
					var result = fsResult.Success;

					{
						Pendulum.PendulumDifficulty tmp = model._value;
						// The call reads the _value key as Pendulum.PendulumDifficulty, and its
						// result is merged into result before the field is overwritten.
						result += this.DeserializeMember<Pendulum.PendulumDifficulty>(data, null, "_value", out tmp);
						model._value = tmp;
					}
					{
						System.String tmp = model._name;
						result += this.DeserializeMember<System.String>(data, null, "_name", out tmp);
						model._name = tmp;
					}

					return result;
				}

				/// <summary>
				/// Always returns a BBParameter&lt;Pendulum.PendulumDifficulty&gt;, never null, so
				/// DoDeserialize always receives an object to fill.
				/// </summary>
				public override object CreateInstance(fsData data, Type storageType) {
					return new NodeCanvas.Framework.BBParameter<Pendulum.PendulumDifficulty>();
				}
			}
		}

		namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
			/// <summary>
			/// Converter for BBParameter&lt;PendulumZoneGroup.Direction&gt;, another nested type
			/// whose name is flattened with underscores in the class name.
			/// </summary>
			public class NodeCanvas_Framework_BBParameter_PendulumZoneGroup_Direction__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<PendulumZoneGroup.Direction>>, fsIAotConverter {
				public NodeCanvas_Framework_BBParameter_PendulumZoneGroup_Direction__DirectConverter() {
				}
				fsAotVersionInfo fsIAotConverter.VersionInfo {
					get {
						return this._versionInfo;
					}
				}

				private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
					Members = new fsAotVersionInfo.Member[] {
						new fsAotVersionInfo.Member {
							// PendulumZoneGroup.Direction is recorded here, and this text has to
							// agree with the type used in the SerializeMember and
							// DeserializeMember calls.
							MemberName = "_value",
							JsonName = "_value",
							StorageType = "PendulumZoneGroup.Direction",
						},
						new fsAotVersionInfo.Member {
							MemberName = "_name",
							JsonName = "_name",
							StorageType = "string",
						},
					},
					IsConstructorPublic = true,
				};

				static NodeCanvas.Framework.BBParameter<PendulumZoneGroup.Direction> _defaultModel;
				static NodeCanvas.Framework.BBParameter<PendulumZoneGroup.Direction> defaultModel {
					get {
						if (_defaultModel == null) {
							// Built lazily like the other defaults; with no DoSerialize call it is
							// never created.
							_defaultModel = new NodeCanvas.Framework.BBParameter<PendulumZoneGroup.Direction>();
						}
						return _defaultModel;
					}
				}

				protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<PendulumZoneGroup.Direction> model, Dictionary<string, fsData> serialized) {
					fsResult result = fsResult.Success;
					var defaultInstance = defaultModel;

					// SerializeMember<PendulumZoneGroup.Direction> is given the field's declared
					// type explicitly rather than inferring it from the argument.
					result += this.SerializeMember<PendulumZoneGroup.Direction>(serialized, /* annotation type */ null, "_value", model._value, defaultInstance._value, /* skip if default */ false);
					result += this.SerializeMember<System.String>(serialized, /* annotation type */ null, "_name", model._name, defaultInstance._name, /* skip if default */ false);
					return result;
				}

				protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<PendulumZoneGroup.Direction> model) {
					var result = fsResult.Success;

					{
						PendulumZoneGroup.Direction tmp = model._value;
						result += this.DeserializeMember<PendulumZoneGroup.Direction>(data, null, "_value", out tmp);
						model._value = tmp;
					}
					{
						System.String tmp = model._name;
						// The _name string is read last; a missing _name key leaves the field set
						// to whatever the out argument received.
						result += this.DeserializeMember<System.String>(data, null, "_name", out tmp);
						model._name = tmp;
					}

					return result;
				}

				/// <summary>
				/// Only a default-constructed PendulumZoneGroup.Direction parameter is produced,
				/// and its field values come from DoDeserialize.
				/// </summary>
				public override object CreateInstance(fsData data, Type storageType) {
					return new NodeCanvas.Framework.BBParameter<PendulumZoneGroup.Direction>();
				}
			}
		}

		namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
			/// <summary>
			/// Converter for BBParameter&lt;PlayerGender&gt;, handling the value under _value and
			/// the parameter name under _name.
			/// </summary>
			public class NodeCanvas_Framework_BBParameter_PlayerGender__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<PlayerGender>>, fsIAotConverter {
				public NodeCanvas_Framework_BBParameter_PlayerGender__DirectConverter() {
				}
				fsAotVersionInfo fsIAotConverter.VersionInfo {
					get {
						return this._versionInfo;
					}
				}

				/// <summary>
				/// Two members are listed, and no entry records any other field of the parameter,
				/// so this converter covers exactly those two.
				/// </summary>
				private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
					Members = new fsAotVersionInfo.Member[] {
						new fsAotVersionInfo.Member {
							MemberName = "_value",
							JsonName = "_value",
							StorageType = "PlayerGender",
						},
						new fsAotVersionInfo.Member {
							MemberName = "_name",
							JsonName = "_name",
							StorageType = "string",
						},
					},
					IsConstructorPublic = true,
				};

				static NodeCanvas.Framework.BBParameter<PlayerGender> _defaultModel;
				static NodeCanvas.Framework.BBParameter<PlayerGender> defaultModel {
					get {
						// The first call builds the PlayerGender default, and the same object then
						// answers every later request for the default.
						if (_defaultModel == null) {
							_defaultModel = new NodeCanvas.Framework.BBParameter<PlayerGender>();
						}
						return _defaultModel;
					}
				}

				protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<PlayerGender> model, Dictionary<string, fsData> serialized) {
					fsResult result = fsResult.Success;
					var defaultInstance = defaultModel;

					// Compared with its default only through the arguments passed to
					// SerializeMember; this method itself does no comparison.
					result += this.SerializeMember<PlayerGender>(serialized, /* annotation type */ null, "_value", model._value, defaultInstance._value, /* skip if default */ false);
					result += this.SerializeMember<System.String>(serialized, /* annotation type */ null, "_name", model._name, defaultInstance._name, /* skip if default */ false);
					return result;
				}

				protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<PlayerGender> model) {
					var result = fsResult.Success;

					{
						PlayerGender tmp = model._value;
						result += this.DeserializeMember<PlayerGender>(data, null, "_value", out tmp);
						model._value = tmp;
					}
					{
						System.String tmp = model._name;
						result += this.DeserializeMember<System.String>(data, null, "_name", out tmp);
						model._name = tmp;
					}

					// Failures from either read are reported together in the returned result,
					// after both fields have been assigned.
					return result;
				}

				/// <summary>
				/// The returned parameter has not been deserialized yet; callers receive it empty
				/// and pass it to DoDeserialize for filling.
				/// </summary>
				public override object CreateInstance(fsData data, Type storageType) {
					return new NodeCanvas.Framework.BBParameter<PlayerGender>();
				}
			}
		}

		namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
			/// <summary>
			/// Converter for BBParameter&lt;RotateSpiceTask.RotationMethod&gt;, the last of the
			/// thirteen, with the same two-field layout and flow.
			/// </summary>
			public class NodeCanvas_Framework_BBParameter_RotateSpiceTask_RotationMethod__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<RotateSpiceTask.RotationMethod>>, fsIAotConverter {
				public NodeCanvas_Framework_BBParameter_RotateSpiceTask_RotationMethod__DirectConverter() {
				}
				fsAotVersionInfo fsIAotConverter.VersionInfo {
					get {
						return this._versionInfo;
					}
				}

				/// <summary>
				/// The first entry records RotateSpiceTask.RotationMethod under _value, and the
				/// second records string under _name.
				/// </summary>
				private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
					Members = new fsAotVersionInfo.Member[] {
						new fsAotVersionInfo.Member {
							MemberName = "_value",
							JsonName = "_value",
							StorageType = "RotateSpiceTask.RotationMethod",
						},
						new fsAotVersionInfo.Member {
							MemberName = "_name",
							JsonName = "_name",
							StorageType = "string",
						},
					},
					IsConstructorPublic = true,
				};

				static NodeCanvas.Framework.BBParameter<RotateSpiceTask.RotationMethod> _defaultModel;
				static NodeCanvas.Framework.BBParameter<RotateSpiceTask.RotationMethod> defaultModel {
					get {
						if (_defaultModel == null) {
							// One RotationMethod default exists per converter class and is kept in
							// the static field for later serializations.
							_defaultModel = new NodeCanvas.Framework.BBParameter<RotateSpiceTask.RotationMethod>();
						}
						return _defaultModel;
					}
				}

				protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<RotateSpiceTask.RotationMethod> model, Dictionary<string, fsData> serialized) {
					fsResult result = fsResult.Success;
					var defaultInstance = defaultModel;

					// Writes _value with the RotationMethod type argument, then _name as
					// System.String, accumulating both results.
					result += this.SerializeMember<RotateSpiceTask.RotationMethod>(serialized, /* annotation type */ null, "_value", model._value, defaultInstance._value, /* skip if default */ false);
					result += this.SerializeMember<System.String>(serialized, /* annotation type */ null, "_name", model._name, defaultInstance._name, /* skip if default */ false);
					return result;
				}

				protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<RotateSpiceTask.RotationMethod> model) {
					var result = fsResult.Success;

					{
						RotateSpiceTask.RotationMethod tmp = model._value;
						// The read into tmp is followed by an unconditional copy to model._value,
						// so the field reflects the deserialized result even on failure.
						result += this.DeserializeMember<RotateSpiceTask.RotationMethod>(data, null, "_value", out tmp);
						model._value = tmp;
					}
					{
						System.String tmp = model._name;
						result += this.DeserializeMember<System.String>(data, null, "_name", out tmp);
						model._name = tmp;
					}

					return result;
				}

				/// <summary>
				/// Ignores its arguments and builds a new RotationMethod parameter, as the other
				/// converters in this namespace do for their types.
				/// </summary>
				public override object CreateInstance(fsData data, Type storageType) {
					return new NodeCanvas.Framework.BBParameter<RotateSpiceTask.RotationMethod>();
				}
			}
		}
