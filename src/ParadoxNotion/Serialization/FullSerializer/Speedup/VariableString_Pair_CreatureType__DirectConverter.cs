/*
 * Converts a VariableString.Pair<CreatureType> to and from a dictionary holding m_variable and
 * Key. Serialization passes each member with the same member of a lazily built default pair.
 * Deserialization reads the two keys back in the same order and stores them on the model.
 * CreateInstance gives deserialization a fresh pair to work on.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Serves only Pair&lt;CreatureType&gt;. Pair&lt;CardLink&gt; and Pair&lt;bool&gt; have their
    /// own converters with the same two members.
    /// </summary>
    public class VariableString_Pair_CreatureType__DirectConverter : fsDirectConverter<VariableString.Pair<CreatureType>>, fsIAotConverter {
        private static VariableString.Pair<CreatureType> _defaultModel;

        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() {
                    // The storage type reads BBParameter<CreatureType>, which matches the type of
                    // the first local in DoDeserialize.
                    MemberName = "m_variable",
                    JsonName = "m_variable",
                    StorageType = "NodeCanvas.Framework.BBParameter<CreatureType>"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "Key",
                    JsonName = "Key",
                    StorageType = "string"
                },
            }
        };

        public VariableString_Pair_CreatureType__DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// The first read builds the default pair, and later reads return the cached one.
        /// </summary>
        private static VariableString.Pair<CreatureType> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new VariableString.Pair<CreatureType>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Both results are added into one fsResult. The m_variable call runs before Key, and
        /// neither stops the other.
        /// </summary>
        protected override fsResult DoSerialize(VariableString.Pair<CreatureType> model, Dictionary<string, fsData> serialized) {
            fsResult results = fsResult.Success;
            VariableString.Pair<CreatureType> defaultModel = VariableString_Pair_CreatureType__DirectConverter.defaultModel;
            results += SerializeMember(serialized, null, "m_variable", model.m_variable, defaultModel.m_variable);
            results += SerializeMember(serialized, null, "Key", model.Key, defaultModel.Key);
            return results;
        }

        /// <summary>
        /// Each local holds the model's current value before the ref call, so a key that the call
        /// does not apply leaves the member unchanged.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref VariableString.Pair<CreatureType> model) {
            fsResult results = fsResult.Success;
            NodeCanvas.Framework.BBParameter<CreatureType> v1;
            v1 = model.m_variable;
            results += DeserializeMember(data, null, "m_variable", ref v1);
            model.m_variable = v1;
            System.String v2;
            v2 = model.Key;
            results += DeserializeMember(data, null, "Key", ref v2);
            model.Key = v2;
            return results;
        }

        /// <summary>
        /// The returned pair comes from the parameterless constructor. data and storageType play no
        /// part.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new VariableString.Pair<CreatureType>();
        }
    }
}
