/*
 * Converts a VariableString to and from two entries: the m_key string and the PairContainers list.
 * DoSerialize writes both next to the matching members of one cached default VariableString.
 * DoDeserialize reads them back in the same order, and CreateInstance provides the object that
 * gets filled.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class VariableString_DirectConverter : fsDirectConverter<VariableString>, fsIAotConverter {
        private static VariableString _defaultModel;

        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() {
                    // The key strings are the member names exactly as written, including the
                    // capitalised PairContainers. They must match the literals used in both
                    // methods.
                    MemberName = "m_key",
                    JsonName = "m_key",
                    StorageType = "string"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "PairContainers",
                    JsonName = "PairContainers",
                    StorageType = "System.Collections.Generic.List<VariableString.PairContainer>"
                },
            }
        };

        public VariableString_DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// Creates the default VariableString once and returns the same object after that. Its
        /// m_key and PairContainers serve as the default arguments in DoSerialize.
        /// </summary>
        private static VariableString defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new VariableString();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(VariableString model, Dictionary<string, fsData> serialized) {
            fsResult results = fsResult.Success;
            VariableString defaultModel = VariableString_DirectConverter.defaultModel;
            results += SerializeMember(serialized, null, "m_key", model.m_key, defaultModel.m_key);
            results += SerializeMember(serialized, null, "PairContainers", model.PairContainers, defaultModel.PairContainers);
            return results;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref VariableString model) {
            fsResult results = fsResult.Success;
            System.String v1;
            v1 = model.m_key;
            results += DeserializeMember(data, null, "m_key", ref v1);
            model.m_key = v1;
            System.Collections.Generic.List<VariableString.PairContainer> v2;
            // The list local starts as the model's current list reference. If the call leaves the
            // local as it is, the same list is stored back rather than replaced.
            v2 = model.PairContainers;
            results += DeserializeMember(data, null, "PairContainers", ref v2);
            model.PairContainers = v2;
            return results;
        }

        /// <summary>
        /// Returns a new VariableString; data and storageType are not used.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new VariableString();
        }
    }
}
