/*
 * Maps a TrialOutcomeLink to and from two string entries, m_id and m_assetGuid, through
 * FullSerializer's direct converter hooks. DoSerialize writes both, each beside the matching
 * string of one cached default link. DoDeserialize reads them back in the same order, and
 * CreateInstance provides the link that gets filled.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class TrialOutcomeLink_DirectConverter : fsDirectConverter<TrialOutcomeLink>, fsIAotConverter {
        private static TrialOutcomeLink _defaultModel;

        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() {
                    // Both entries use the field name as the JSON key, and both methods use the
                    // same two keys. Renaming a field means changing the key strings in all three
                    // places.
                    MemberName = "m_id",
                    JsonName = "m_id",
                    StorageType = "string"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "m_assetGuid",
                    JsonName = "m_assetGuid",
                    StorageType = "string"
                },
            }
        };

        public TrialOutcomeLink_DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// Builds the default link once, on first use, and hands back the same object afterwards.
        /// Its m_id and m_assetGuid are what DoSerialize passes as the default values.
        /// </summary>
        private static TrialOutcomeLink defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new TrialOutcomeLink();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(TrialOutcomeLink model, Dictionary<string, fsData> serialized) {
            fsResult results = fsResult.Success;
            TrialOutcomeLink defaultModel = TrialOutcomeLink_DirectConverter.defaultModel;
            results += SerializeMember(serialized, null, "m_id", model.m_id, defaultModel.m_id);
            results += SerializeMember(serialized, null, "m_assetGuid", model.m_assetGuid, defaultModel.m_assetGuid);
            return results;
        }

        /// <summary>
        /// Each string is copied into a local that starts with the model's current value, passed by
        /// ref, and written back whatever the result. A local the call leaves untouched therefore
        /// leaves the field as it was.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref TrialOutcomeLink model) {
            fsResult results = fsResult.Success;
            System.String v1;
            v1 = model.m_id;
            results += DeserializeMember(data, null, "m_id", ref v1);
            model.m_id = v1;
            System.String v2;
            v2 = model.m_assetGuid;
            results += DeserializeMember(data, null, "m_assetGuid", ref v2);
            model.m_assetGuid = v2;
            return results;
        }

        /// <summary>
        /// Returns a fresh TrialOutcomeLink each time; data and storageType are not looked at.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new TrialOutcomeLink();
        }
    }
}
