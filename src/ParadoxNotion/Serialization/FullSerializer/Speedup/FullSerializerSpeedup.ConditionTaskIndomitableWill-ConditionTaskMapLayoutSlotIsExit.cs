/*
 * Converters that turn a family of condition task objects into string-keyed fsData dictionaries
 * and back, each one naming its type's members explicitly. Every class follows the same path:
 * CreateInstance builds a fresh model with its public parameterless constructor, and DoDeserialize
 * then overwrites that model member by member from the dictionary. In the other direction,
 * DoSerialize writes members in a fixed order, passing each alongside the matching value of a
 * lazily built default instance for that class. The only state kept between calls is that static
 * default instance. Each class also exposes a table of its members, JSON keys and storage type
 * names through fsIAotConverter. In every class that table lists _node, which DoDeserialize reads
 * but DoSerialize does not write.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Handles ConditionTaskIndomitableWill only, through the fsDirectConverter&lt;T&gt; base,
    /// which hands DoSerialize and DoDeserialize a typed model; it carries the four base task
    /// members _invert, _node, _isActive and overrideAgent and nothing specific to this type.
    /// </summary>
    public class ConditionTaskIndomitableWill_DirectConverter : fsDirectConverter<ConditionTaskIndomitableWill>, fsIAotConverter
    {
        /// <summary>
        /// Backing field for defaultModel. It is static, so one default instance is shared by every
        /// converter object of this class, and nothing here ever resets it once it is set.
        /// </summary>
        private static ConditionTaskIndomitableWill _defaultModel;

        /// <summary>
        /// Describes the members this converter handles, in the same order DoDeserialize reads
        /// them. IsConstructorPublic matches CreateInstance, which calls the public parameterless
        /// constructor directly.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic=true,
                Members = new fsAotVersionInfo.Member[]
                {
                new fsAotVersionInfo.Member() {
                        // MemberName and JsonName are identical in every entry, so the dictionary
                        // key is the C# member name. Renaming a member means changing this entry,
                        // the member access and the string literals in DoSerialize and
                        // DoDeserialize together, because the keys are plain strings that the
                        // compiler does not check against the member.
                        MemberName = "_invert",
                        JsonName = "_invert",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_node",
                        JsonName = "_node",
                        StorageType = "NodeCanvas.Framework.Node",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_isActive",
                        JsonName = "_isActive",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "overrideAgent",
                        JsonName = "overrideAgent",
                        StorageType = "NodeCanvas.Framework.Task.TaskAgent",
                        OverrideConverterType = null
                    }
                }
            };

        /// <summary>
        /// Explicit interface implementation, so the table is reachable only through an
        /// fsIAotConverter reference and not as a public member of the converter class.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            // Returns the instance field built by the initializer itself, not a copy, so every
            // read yields the same object for a given converter instance.
            get { return this._versionInfo; }
        }

        /// <summary>
        /// Lazily supplies a default-constructed model whose member values DoSerialize passes next
        /// to the real ones; the object is built on first access rather than when the class is
        /// loaded.
        /// </summary>
        private static ConditionTaskIndomitableWill defaultModel {
            get {
                // The field is null only until the first access; after that the cached instance is
                // returned and the ConditionTaskIndomitableWill constructor is not called here
                // again.
                if (ConditionTaskIndomitableWill_DirectConverter._defaultModel == null) {
                    ConditionTaskIndomitableWill_DirectConverter._defaultModel = new ConditionTaskIndomitableWill();
                }
                return ConditionTaskIndomitableWill_DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Makes three SerializeMember calls, in the order _invert, _isActive, overrideAgent; _node
        /// is not written here even though the version table and DoDeserialize both include it.
        /// Example: the table lists 4 members, and 4 − 1 for _node leaves 3 writes.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskIndomitableWill model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            // Starts as success and is combined with each member's result via +=. There is no
            // early return, so every member is attempted even if an earlier one fails, and the
            // returned value reflects all three calls.
            fsResult result = fsResult.Success;
            
            // Fetched once per call, so all three SerializeMember calls draw their default
            // arguments from the same object.
            var defaultInstance = ConditionTaskIndomitableWill_DirectConverter.defaultModel;
            // The second argument is the override converter type, null here just as
            // OverrideConverterType is null in the table; the model's value is passed together
            // with the default instance's value for the same member.
            result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultInstance._invert, false);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            // The type argument states the storage type explicitly and matches the StorageType
            // string recorded for overrideAgent in the table.
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Fills an existing model rather than creating one. model is dereferenced on the first
        /// read, so it must be non-null; the serializer's order of CreateInstance first and then
        /// deserialization provides that. Reads all four tabled members, including _node.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskIndomitableWill model) {
            fsResult result = fsResult.Success;
            // Each member is copied into a local, passed by ref, then copied back. The local
            // starts at the model's current value, so whatever DeserializeMember leaves in it,
            // changed or not, is what the model ends up holding. The copy also works if a member
            // is a property, which C# cannot pass by ref.
            var tmp_invert = model._invert;
            result += this.DeserializeMember<bool>(data, null, "_invert", ref tmp_invert);
            // The write-back happens regardless of the result added on the line above; a failed
            // read is recorded in result but does not skip the assignment.
            model._invert = tmp_invert;
            var tmp_node = model._node;
            // _node is read here although DoSerialize in this class does not write it, so its
            // value depends entirely on the dictionary supplied to this method.
            result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref tmp_node);
            model._node = tmp_node;
            var tmp_isActive = model._isActive;
            result += this.DeserializeMember<bool>(data, null, "_isActive", ref tmp_isActive);
            model._isActive = tmp_isActive;
            var tmp_overrideAgent = model.overrideAgent;
            result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tmp_overrideAgent);
            model.overrideAgent = tmp_overrideAgent;

            // Returns the combined result of all four reads. Because each member was already
            // assigned back in turn, a failing result can come with a model that was partly
            // updated.
            return result;
        }

        /// <summary>
        /// Ignores both data and storageType and always builds ConditionTaskIndomitableWill with
        /// its parameterless constructor; members keep their constructor values until DoDeserialize
        /// fills them.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ConditionTaskIndomitableWill();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Same layout as the ConditionTaskIndomitableWill converter, applied to ConditionTaskInEditor:
    /// four members in the table, three written, four read.
    /// </summary>
    public class ConditionTaskInEditor_DirectConverter : fsDirectConverter<ConditionTaskInEditor>, fsIAotConverter
    {
        /// <summary>
        /// Each converter class declares its own static field, so this cache holds only a
        /// ConditionTaskInEditor and defaults are never mixed across task types.
        /// </summary>
        private static ConditionTaskInEditor _defaultModel;

        /// <summary>
        /// Four entries in the order _invert, _node, _isActive, overrideAgent, which is also the
        /// order DoDeserialize follows.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic=true,
                Members = new fsAotVersionInfo.Member[]
                {
                new fsAotVersionInfo.Member() {
                        MemberName = "_invert",
                        JsonName = "_invert",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_node",
                        JsonName = "_node",
                        StorageType = "NodeCanvas.Framework.Node",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_isActive",
                        JsonName = "_isActive",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "overrideAgent",
                        JsonName = "overrideAgent",
                        StorageType = "NodeCanvas.Framework.Task.TaskAgent",
                        OverrideConverterType = null
                    }
                }
            };

        /// <summary>
        /// Hands out this converter's table through the fsIAotConverter interface only.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// Builds the ConditionTaskInEditor default on first use and returns the same object for
        /// every later DoSerialize call.
        /// </summary>
        private static ConditionTaskInEditor defaultModel {
            get {
                if (ConditionTaskInEditor_DirectConverter._defaultModel == null) {
                    ConditionTaskInEditor_DirectConverter._defaultModel = new ConditionTaskInEditor();
                }
                return ConditionTaskInEditor_DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Writes _invert, _isActive and overrideAgent and leaves _node out, so this method makes
        /// three SerializeMember calls against a four-entry table.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskInEditor model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            
            // One default lookup per call; its three members provide the default arguments below.
            var defaultInstance = ConditionTaskInEditor_DirectConverter.defaultModel;
            result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultInstance._invert, false);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Reads back the four tabled members through locals, including _node. A failure in one
        /// read is merged into result, and the later reads still run.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskInEditor model) {
            fsResult result = fsResult.Success;
            var tmp_invert = model._invert;
            result += this.DeserializeMember<bool>(data, null, "_invert", ref tmp_invert);
            model._invert = tmp_invert;
            // The local starts from the current _node, so the model's value before this call is
            // what the serializer sees as the starting point.
            var tmp_node = model._node;
            result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref tmp_node);
            model._node = tmp_node;
            var tmp_isActive = model._isActive;
            result += this.DeserializeMember<bool>(data, null, "_isActive", ref tmp_isActive);
            model._isActive = tmp_isActive;
            var tmp_overrideAgent = model.overrideAgent;
            result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tmp_overrideAgent);
            model.overrideAgent = tmp_overrideAgent;

            // Merged outcome of the four reads; assignments to the model have already taken place
            // whatever it says.
            return result;
        }

        /// <summary>
        /// Returns a new ConditionTaskInEditor regardless of the incoming data or requested storage
        /// type.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ConditionTaskInEditor();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Handles ConditionTaskJudiciousExplorer, which adds m_walls and m_chance, typed
    /// BBParameter&lt;int&gt; and BBParameter&lt;float&gt;, ahead of the four base task members.
    /// </summary>
    public class ConditionTaskJudiciousExplorer_DirectConverter : fsDirectConverter<ConditionTaskJudiciousExplorer>, fsIAotConverter
    {
        /// <summary>
        /// Holds the default ConditionTaskJudiciousExplorer whose m_walls and m_chance values
        /// DoSerialize passes as the defaults for those two members.
        /// </summary>
        private static ConditionTaskJudiciousExplorer _defaultModel;

        /// <summary>
        /// Six entries: the two type-specific members first, then the four base members, matching
        /// the order DoDeserialize uses.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic=true,
                Members = new fsAotVersionInfo.Member[]
                {
                new fsAotVersionInfo.Member() {
                        // StorageType holds the generic type as C# source text with its namespace;
                        // it matches the type arguments used for m_walls in DoSerialize and
                        // DoDeserialize.
                        MemberName = "m_walls",
                        JsonName = "m_walls",
                        StorageType = "NodeCanvas.Framework.BBParameter<int>",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "m_chance",
                        JsonName = "m_chance",
                        StorageType = "NodeCanvas.Framework.BBParameter<float>",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_invert",
                        JsonName = "_invert",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_node",
                        JsonName = "_node",
                        StorageType = "NodeCanvas.Framework.Node",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_isActive",
                        JsonName = "_isActive",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "overrideAgent",
                        JsonName = "overrideAgent",
                        StorageType = "NodeCanvas.Framework.Task.TaskAgent",
                        OverrideConverterType = null
                    }
                }
            };

        /// <summary>
        /// Same explicit fsIAotConverter property as in the other converters, exposing the
        /// six-entry table.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// Lazily created default instance; its m_walls and m_chance supply the defaults for the
        /// first two writes in DoSerialize.
        /// </summary>
        private static ConditionTaskJudiciousExplorer defaultModel {
            get {
                if (ConditionTaskJudiciousExplorer_DirectConverter._defaultModel == null) {
                    ConditionTaskJudiciousExplorer_DirectConverter._defaultModel = new ConditionTaskJudiciousExplorer();
                }
                return ConditionTaskJudiciousExplorer_DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Writes five of the six tabled members: m_walls, m_chance, _invert, _isActive and
        /// overrideAgent. Example: 6 entries listed minus _node gives 6 − 1 = 5 SerializeMember
        /// calls.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskJudiciousExplorer model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            
            var defaultInstance = ConditionTaskJudiciousExplorer_DirectConverter.defaultModel;
            // The type-specific members are written first, so their entries are added to
            // serialized before the base members.
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "m_walls", model.m_walls, defaultInstance.m_walls, false);
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<float>>(serialized, null, "m_chance", model.m_chance, defaultInstance.m_chance, false);
            // From here on the calls are the same three base-member writes found in every
            // converter.
            result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultInstance._invert, false);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Reads six members in table order: m_walls and m_chance are restored first, then the four
        /// base members.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskJudiciousExplorer model) {
            fsResult result = fsResult.Success;
            // Starts from the model's current m_walls, which after CreateInstance is whatever the
            // ConditionTaskJudiciousExplorer constructor assigned.
            var tmp_m_walls = model.m_walls;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "m_walls", ref tmp_m_walls);
            model.m_walls = tmp_m_walls;
            // Same local-and-write-back pattern for m_chance; a failed m_walls read above does not
            // prevent this one.
            var tmp_m_chance = model.m_chance;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<float>>(data, null, "m_chance", ref tmp_m_chance);
            model.m_chance = tmp_m_chance;
            var tmp_invert = model._invert;
            result += this.DeserializeMember<bool>(data, null, "_invert", ref tmp_invert);
            model._invert = tmp_invert;
            var tmp_node = model._node;
            // _node is read here as in the other converters, even though DoSerialize above writes
            // no _node entry.
            result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref tmp_node);
            model._node = tmp_node;
            var tmp_isActive = model._isActive;
            result += this.DeserializeMember<bool>(data, null, "_isActive", ref tmp_isActive);
            model._isActive = tmp_isActive;
            var tmp_overrideAgent = model.overrideAgent;
            result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tmp_overrideAgent);
            model.overrideAgent = tmp_overrideAgent;

            // Combined result of the six reads. Example: if only m_chance fails, the result
            // reports that failure while the other five members have still been assigned.
            return result;
        }

        /// <summary>
        /// Builds the model with the parameterless constructor and ignores data; m_walls and
        /// m_chance keep their constructor values until DoDeserialize overwrites them.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ConditionTaskJudiciousExplorer();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Converter for ConditionTaskKingsCrown that covers only the four base task members, with no
    /// entries specific to this type.
    /// </summary>
    public class ConditionTaskKingsCrown_DirectConverter : fsDirectConverter<ConditionTaskKingsCrown>, fsIAotConverter
    {
        /// <summary>
        /// Static cache for the ConditionTaskKingsCrown default; it is unrelated to the caches of
        /// the other converters.
        /// </summary>
        private static ConditionTaskKingsCrown _defaultModel;

        /// <summary>
        /// Base-only table: _invert, _node, _isActive, overrideAgent.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic=true,
                Members = new fsAotVersionInfo.Member[]
                {
                new fsAotVersionInfo.Member() {
                        MemberName = "_invert",
                        JsonName = "_invert",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_node",
                        JsonName = "_node",
                        StorageType = "NodeCanvas.Framework.Node",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_isActive",
                        JsonName = "_isActive",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "overrideAgent",
                        JsonName = "overrideAgent",
                        StorageType = "NodeCanvas.Framework.Task.TaskAgent",
                        OverrideConverterType = null
                    }
                }
            };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// Creates the default model on first access and reuses it on every later access.
        /// </summary>
        private static ConditionTaskKingsCrown defaultModel {
            get {
                if (ConditionTaskKingsCrown_DirectConverter._defaultModel == null) {
                    ConditionTaskKingsCrown_DirectConverter._defaultModel = new ConditionTaskKingsCrown();
                }
                return ConditionTaskKingsCrown_DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Three writes against a four-entry table; _node is the member left out.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskKingsCrown model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            
            var defaultInstance = ConditionTaskKingsCrown_DirectConverter.defaultModel;
            result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultInstance._invert, false);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Four reads in table order, each copied through a local and assigned back whether or not
        /// it succeeded.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskKingsCrown model) {
            fsResult result = fsResult.Success;
            var tmp_invert = model._invert;
            result += this.DeserializeMember<bool>(data, null, "_invert", ref tmp_invert);
            model._invert = tmp_invert;
            var tmp_node = model._node;
            result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref tmp_node);
            model._node = tmp_node;
            var tmp_isActive = model._isActive;
            result += this.DeserializeMember<bool>(data, null, "_isActive", ref tmp_isActive);
            model._isActive = tmp_isActive;
            var tmp_overrideAgent = model.overrideAgent;
            result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tmp_overrideAgent);
            model.overrideAgent = tmp_overrideAgent;

            // Aggregated result of the four reads.
            return result;
        }

        /// <summary>
        /// Always a fresh ConditionTaskKingsCrown; the dictionary passed in is not consulted here.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ConditionTaskKingsCrown();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Handles ConditionTaskKnightsHelm, whose one extra member m_ignore is a BBParameter wrapping
    /// a List&lt;CardLink&gt;, placed ahead of the base task members.
    /// </summary>
    public class ConditionTaskKnightsHelm_DirectConverter : fsDirectConverter<ConditionTaskKnightsHelm>, fsIAotConverter
    {
        /// <summary>
        /// Per-class default cache for ConditionTaskKnightsHelm, filled lazily by defaultModel.
        /// </summary>
        private static ConditionTaskKnightsHelm _defaultModel;

        /// <summary>
        /// Five entries: m_ignore, then _invert, _node, _isActive and overrideAgent.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic=true,
                Members = new fsAotVersionInfo.Member[]
                {
                new fsAotVersionInfo.Member() {
                        // The storage type nests two generics, BBParameter of List of CardLink,
                        // written out in full so it names the same type as the type arguments used
                        // in DoSerialize and DoDeserialize.
                        MemberName = "m_ignore",
                        JsonName = "m_ignore",
                        StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_invert",
                        JsonName = "_invert",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_node",
                        JsonName = "_node",
                        StorageType = "NodeCanvas.Framework.Node",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_isActive",
                        JsonName = "_isActive",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "overrideAgent",
                        JsonName = "overrideAgent",
                        StorageType = "NodeCanvas.Framework.Task.TaskAgent",
                        OverrideConverterType = null
                    }
                }
            };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// Builds the default ConditionTaskKnightsHelm on first access; its m_ignore value is the
        /// default argument for the first write.
        /// </summary>
        private static ConditionTaskKnightsHelm defaultModel {
            get {
                if (ConditionTaskKnightsHelm_DirectConverter._defaultModel == null) {
                    ConditionTaskKnightsHelm_DirectConverter._defaultModel = new ConditionTaskKnightsHelm();
                }
                return ConditionTaskKnightsHelm_DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Four SerializeMember calls for five tabled members, _node again being the one left out.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskKnightsHelm model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            
            var defaultInstance = ConditionTaskKnightsHelm_DirectConverter.defaultModel;
            // The whole parameter holding the list is passed as one value; how the list items
            // inside it are written is left to the serializer for that type, not handled in this
            // method.
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(serialized, null, "m_ignore", model.m_ignore, defaultInstance.m_ignore, false);
            result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultInstance._invert, false);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Reads five members with m_ignore first, so a failure while reading the list is merged
        /// into result while the base members are still read afterwards.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskKnightsHelm model) {
            fsResult result = fsResult.Success;
            // m_ignore starts as the model's current parameter object and is replaced by whatever
            // DeserializeMember leaves in the local.
            var tmp_m_ignore = model.m_ignore;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(data, null, "m_ignore", ref tmp_m_ignore);
            model.m_ignore = tmp_m_ignore;
            var tmp_invert = model._invert;
            result += this.DeserializeMember<bool>(data, null, "_invert", ref tmp_invert);
            model._invert = tmp_invert;
            var tmp_node = model._node;
            result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref tmp_node);
            model._node = tmp_node;
            var tmp_isActive = model._isActive;
            result += this.DeserializeMember<bool>(data, null, "_isActive", ref tmp_isActive);
            model._isActive = tmp_isActive;
            var tmp_overrideAgent = model.overrideAgent;
            result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tmp_overrideAgent);
            model.overrideAgent = tmp_overrideAgent;

            // Combined result of the five reads.
            return result;
        }

        /// <summary>
        /// New ConditionTaskKnightsHelm from the parameterless constructor, ignoring the data;
        /// m_ignore holds its constructor value until DoDeserialize replaces it.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ConditionTaskKnightsHelm();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Converter for ConditionTaskLongShot that carries only the four base task members.
    /// </summary>
    public class ConditionTaskLongShot_DirectConverter : fsDirectConverter<ConditionTaskLongShot>, fsIAotConverter
    {
        /// <summary>
        /// Static default for this class alone, set the first time defaultModel is read.
        /// </summary>
        private static ConditionTaskLongShot _defaultModel;

        /// <summary>
        /// Four base entries, with JsonName equal to MemberName in each.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic=true,
                Members = new fsAotVersionInfo.Member[]
                {
                new fsAotVersionInfo.Member() {
                        MemberName = "_invert",
                        JsonName = "_invert",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_node",
                        JsonName = "_node",
                        StorageType = "NodeCanvas.Framework.Node",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_isActive",
                        JsonName = "_isActive",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "overrideAgent",
                        JsonName = "overrideAgent",
                        StorageType = "NodeCanvas.Framework.Task.TaskAgent",
                        OverrideConverterType = null
                    }
                }
            };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// Lazy default ConditionTaskLongShot used as the source of default arguments during
        /// serialization.
        /// </summary>
        private static ConditionTaskLongShot defaultModel {
            get {
                if (ConditionTaskLongShot_DirectConverter._defaultModel == null) {
                    ConditionTaskLongShot_DirectConverter._defaultModel = new ConditionTaskLongShot();
                }
                return ConditionTaskLongShot_DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Writes _invert, _isActive and overrideAgent in that order; there is no _node write.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskLongShot model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            
            var defaultInstance = ConditionTaskLongShot_DirectConverter.defaultModel;
            result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultInstance._invert, false);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Restores the four tabled members, _node included, through the same local-and-write-back
        /// sequence.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskLongShot model) {
            fsResult result = fsResult.Success;
            var tmp_invert = model._invert;
            result += this.DeserializeMember<bool>(data, null, "_invert", ref tmp_invert);
            model._invert = tmp_invert;
            var tmp_node = model._node;
            result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref tmp_node);
            model._node = tmp_node;
            var tmp_isActive = model._isActive;
            result += this.DeserializeMember<bool>(data, null, "_isActive", ref tmp_isActive);
            model._isActive = tmp_isActive;
            var tmp_overrideAgent = model.overrideAgent;
            result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tmp_overrideAgent);
            model.overrideAgent = tmp_overrideAgent;

            // Returns every read's outcome merged together.
            return result;
        }

        /// <summary>
        /// Produces a default-constructed ConditionTaskLongShot without looking at data or
        /// storageType.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ConditionTaskLongShot();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Converter for ConditionTaskMapLayoutSlotColumn that covers only the four base task members.
    /// </summary>
    public class ConditionTaskMapLayoutSlotColumn_DirectConverter : fsDirectConverter<ConditionTaskMapLayoutSlotColumn>, fsIAotConverter
    {
        /// <summary>
        /// Cache for the ConditionTaskMapLayoutSlotColumn default, separate from every other
        /// converter's cache.
        /// </summary>
        private static ConditionTaskMapLayoutSlotColumn _defaultModel;

        /// <summary>
        /// Same four base entries as the other base-only converters.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic=true,
                Members = new fsAotVersionInfo.Member[]
                {
                new fsAotVersionInfo.Member() {
                        MemberName = "_invert",
                        JsonName = "_invert",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_node",
                        JsonName = "_node",
                        StorageType = "NodeCanvas.Framework.Node",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_isActive",
                        JsonName = "_isActive",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "overrideAgent",
                        JsonName = "overrideAgent",
                        StorageType = "NodeCanvas.Framework.Task.TaskAgent",
                        OverrideConverterType = null
                    }
                }
            };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// Creates the default on the first read and returns the cached object afterwards.
        /// </summary>
        private static ConditionTaskMapLayoutSlotColumn defaultModel {
            get {
                if (ConditionTaskMapLayoutSlotColumn_DirectConverter._defaultModel == null) {
                    ConditionTaskMapLayoutSlotColumn_DirectConverter._defaultModel = new ConditionTaskMapLayoutSlotColumn();
                }
                return ConditionTaskMapLayoutSlotColumn_DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Three writes, _invert, _isActive and overrideAgent, each given the default instance's
        /// value for the same member.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskMapLayoutSlotColumn model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            
            var defaultInstance = ConditionTaskMapLayoutSlotColumn_DirectConverter.defaultModel;
            result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultInstance._invert, false);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Four reads including _node; no read is skipped because of an earlier failure.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskMapLayoutSlotColumn model) {
            fsResult result = fsResult.Success;
            var tmp_invert = model._invert;
            result += this.DeserializeMember<bool>(data, null, "_invert", ref tmp_invert);
            model._invert = tmp_invert;
            var tmp_node = model._node;
            result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref tmp_node);
            model._node = tmp_node;
            var tmp_isActive = model._isActive;
            result += this.DeserializeMember<bool>(data, null, "_isActive", ref tmp_isActive);
            model._isActive = tmp_isActive;
            var tmp_overrideAgent = model.overrideAgent;
            result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tmp_overrideAgent);
            model.overrideAgent = tmp_overrideAgent;

            // Merged result of the four reads.
            return result;
        }

        /// <summary>
        /// Fresh instance from the parameterless constructor; the data argument is unused here.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ConditionTaskMapLayoutSlotColumn();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Converter for ConditionTaskMapLayoutSlotIsActionable with only the base task members.
    /// </summary>
    public class ConditionTaskMapLayoutSlotIsActionable_DirectConverter : fsDirectConverter<ConditionTaskMapLayoutSlotIsActionable>, fsIAotConverter
    {
        /// <summary>
        /// Static default shared by all converter objects of this class.
        /// </summary>
        private static ConditionTaskMapLayoutSlotIsActionable _defaultModel;

        /// <summary>
        /// Four base entries, in the order DoDeserialize reads them.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic=true,
                Members = new fsAotVersionInfo.Member[]
                {
                new fsAotVersionInfo.Member() {
                        MemberName = "_invert",
                        JsonName = "_invert",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_node",
                        JsonName = "_node",
                        StorageType = "NodeCanvas.Framework.Node",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_isActive",
                        JsonName = "_isActive",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "overrideAgent",
                        JsonName = "overrideAgent",
                        StorageType = "NodeCanvas.Framework.Task.TaskAgent",
                        OverrideConverterType = null
                    }
                }
            };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// First access builds the ConditionTaskMapLayoutSlotIsActionable default, and later
        /// accesses reuse it.
        /// </summary>
        private static ConditionTaskMapLayoutSlotIsActionable defaultModel {
            get {
                if (ConditionTaskMapLayoutSlotIsActionable_DirectConverter._defaultModel == null) {
                    ConditionTaskMapLayoutSlotIsActionable_DirectConverter._defaultModel = new ConditionTaskMapLayoutSlotIsActionable();
                }
                return ConditionTaskMapLayoutSlotIsActionable_DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Three SerializeMember calls; _node is read back by DoDeserialize but not written here.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskMapLayoutSlotIsActionable model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            
            var defaultInstance = ConditionTaskMapLayoutSlotIsActionable_DirectConverter.defaultModel;
            result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultInstance._invert, false);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Each of the four members goes through a local initialised from the model and is assigned
        /// back afterwards.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskMapLayoutSlotIsActionable model) {
            fsResult result = fsResult.Success;
            var tmp_invert = model._invert;
            result += this.DeserializeMember<bool>(data, null, "_invert", ref tmp_invert);
            model._invert = tmp_invert;
            var tmp_node = model._node;
            result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref tmp_node);
            model._node = tmp_node;
            var tmp_isActive = model._isActive;
            result += this.DeserializeMember<bool>(data, null, "_isActive", ref tmp_isActive);
            model._isActive = tmp_isActive;
            var tmp_overrideAgent = model.overrideAgent;
            result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tmp_overrideAgent);
            model.overrideAgent = tmp_overrideAgent;

            // Result of all four reads combined with +=.
            return result;
        }

        /// <summary>
        /// Always returns a new ConditionTaskMapLayoutSlotIsActionable.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ConditionTaskMapLayoutSlotIsActionable();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Converter for ConditionTaskMapLayoutSlotIsComplete, limited to the base task members.
    /// </summary>
    public class ConditionTaskMapLayoutSlotIsComplete_DirectConverter : fsDirectConverter<ConditionTaskMapLayoutSlotIsComplete>, fsIAotConverter
    {
        /// <summary>
        /// Holds this class's default model once defaultModel has been read.
        /// </summary>
        private static ConditionTaskMapLayoutSlotIsComplete _defaultModel;

        /// <summary>
        /// Base table of four members with identical member and JSON names.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic=true,
                Members = new fsAotVersionInfo.Member[]
                {
                new fsAotVersionInfo.Member() {
                        MemberName = "_invert",
                        JsonName = "_invert",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_node",
                        JsonName = "_node",
                        StorageType = "NodeCanvas.Framework.Node",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_isActive",
                        JsonName = "_isActive",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "overrideAgent",
                        JsonName = "overrideAgent",
                        StorageType = "NodeCanvas.Framework.Task.TaskAgent",
                        OverrideConverterType = null
                    }
                }
            };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// Lazily constructs and then reuses the ConditionTaskMapLayoutSlotIsComplete default.
        /// </summary>
        private static ConditionTaskMapLayoutSlotIsComplete defaultModel {
            get {
                if (ConditionTaskMapLayoutSlotIsComplete_DirectConverter._defaultModel == null) {
                    ConditionTaskMapLayoutSlotIsComplete_DirectConverter._defaultModel = new ConditionTaskMapLayoutSlotIsComplete();
                }
                return ConditionTaskMapLayoutSlotIsComplete_DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Writes three members, pairing each with the default instance's value.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskMapLayoutSlotIsComplete model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            
            var defaultInstance = ConditionTaskMapLayoutSlotIsComplete_DirectConverter.defaultModel;
            result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultInstance._invert, false);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Reads four members; the model is updated in place and must already exist.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskMapLayoutSlotIsComplete model) {
            fsResult result = fsResult.Success;
            var tmp_invert = model._invert;
            result += this.DeserializeMember<bool>(data, null, "_invert", ref tmp_invert);
            model._invert = tmp_invert;
            var tmp_node = model._node;
            result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref tmp_node);
            model._node = tmp_node;
            var tmp_isActive = model._isActive;
            result += this.DeserializeMember<bool>(data, null, "_isActive", ref tmp_isActive);
            model._isActive = tmp_isActive;
            var tmp_overrideAgent = model.overrideAgent;
            result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tmp_overrideAgent);
            model.overrideAgent = tmp_overrideAgent;

            // Returns the merged outcome; earlier assignments stand even if this reports failure.
            return result;
        }

        /// <summary>
        /// Constructs the model with no input from data.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ConditionTaskMapLayoutSlotIsComplete();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Converter for ConditionTaskMapLayoutSlotIsExit, again limited to the four base task members.
    /// </summary>
    public class ConditionTaskMapLayoutSlotIsExit_DirectConverter : fsDirectConverter<ConditionTaskMapLayoutSlotIsExit>, fsIAotConverter
    {
        /// <summary>
        /// Static cache for the ConditionTaskMapLayoutSlotIsExit default, never cleared by the code
        /// here.
        /// </summary>
        private static ConditionTaskMapLayoutSlotIsExit _defaultModel;

        /// <summary>
        /// Four base entries: _invert, _node, _isActive, overrideAgent.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic=true,
                Members = new fsAotVersionInfo.Member[]
                {
                new fsAotVersionInfo.Member() {
                        MemberName = "_invert",
                        JsonName = "_invert",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_node",
                        JsonName = "_node",
                        StorageType = "NodeCanvas.Framework.Node",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "_isActive",
                        JsonName = "_isActive",
                        StorageType = "bool",
                        OverrideConverterType = null
                    },new fsAotVersionInfo.Member() {
                        MemberName = "overrideAgent",
                        JsonName = "overrideAgent",
                        StorageType = "NodeCanvas.Framework.Task.TaskAgent",
                        OverrideConverterType = null
                    }
                }
            };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// Builds the default on first use and hands back that same object from then on.
        /// </summary>
        private static ConditionTaskMapLayoutSlotIsExit defaultModel {
            get {
                if (ConditionTaskMapLayoutSlotIsExit_DirectConverter._defaultModel == null) {
                    ConditionTaskMapLayoutSlotIsExit_DirectConverter._defaultModel = new ConditionTaskMapLayoutSlotIsExit();
                }
                return ConditionTaskMapLayoutSlotIsExit_DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Three member writes in fixed order, with _node not among them.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskMapLayoutSlotIsExit model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            
            var defaultInstance = ConditionTaskMapLayoutSlotIsExit_DirectConverter.defaultModel;
            result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultInstance._invert, false);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Four reads through locals, each written back to the model before the next read begins.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskMapLayoutSlotIsExit model) {
            fsResult result = fsResult.Success;
            var tmp_invert = model._invert;
            result += this.DeserializeMember<bool>(data, null, "_invert", ref tmp_invert);
            model._invert = tmp_invert;
            var tmp_node = model._node;
            result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref tmp_node);
            model._node = tmp_node;
            var tmp_isActive = model._isActive;
            result += this.DeserializeMember<bool>(data, null, "_isActive", ref tmp_isActive);
            model._isActive = tmp_isActive;
            var tmp_overrideAgent = model.overrideAgent;
            result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tmp_overrideAgent);
            model.overrideAgent = tmp_overrideAgent;

            // Combined fsResult of the four reads.
            return result;
        }

        /// <summary>
        /// Returns a new ConditionTaskMapLayoutSlotIsExit whatever the incoming data holds;
        /// DoDeserialize fills it next.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ConditionTaskMapLayoutSlotIsExit();
        }
    }
}
