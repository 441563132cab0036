/*
 * Converts a VariableString.Pair<bool> to and from two fsData entries, m_variable and Key.
 * DoSerialize writes each with the matching member of one cached default pair. DoDeserialize reads
 * them back in the same order through ref locals, and CreateInstance returns the new pair that is
 * filled.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// The class name says bool while the type is written System.Boolean. Both name the same type,
    /// so this is the converter for Pair&lt;bool&gt;.
    /// </summary>
    public class VariableString_Pair_bool__DirectConverter : fsDirectConverter<VariableString.Pair<System.Boolean>>, fsIAotConverter {
        private static VariableString.Pair<System.Boolean> _defaultModel;

        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() {
                    // "bool" in this storage type string and System.Boolean in the method code
                    // refer to the same type.
                    MemberName = "m_variable",
                    JsonName = "m_variable",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "Key",
                    JsonName = "Key",
                    StorageType = "string"
                },
            }
        };

        public VariableString_Pair_bool__DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// Creates the default pair on first access and returns that same instance afterwards.
        /// </summary>
        private static VariableString.Pair<System.Boolean> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new VariableString.Pair<System.Boolean>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Reads the static default once into a local, then adds both SerializeMember results into
        /// results.
        /// </summary>
        protected override fsResult DoSerialize(VariableString.Pair<System.Boolean> model, Dictionary<string, fsData> serialized) {
            fsResult results = fsResult.Success;
            VariableString.Pair<System.Boolean> defaultModel = VariableString_Pair_bool__DirectConverter.defaultModel;
            results += SerializeMember(serialized, null, "m_variable", model.m_variable, defaultModel.m_variable);
            results += SerializeMember(serialized, null, "Key", model.Key, defaultModel.Key);
            return results;
        }

        /// <summary>
        /// The BBParameter&lt;bool&gt; local starts as the model's current reference and is written
        /// back after the call, even if the call reported a failure.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref VariableString.Pair<System.Boolean> model) {
            fsResult results = fsResult.Success;
            NodeCanvas.Framework.BBParameter<System.Boolean> v1;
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
        /// Always builds a new Pair&lt;bool&gt;, ignoring data and storageType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new VariableString.Pair<System.Boolean>();
        }
    }
}
