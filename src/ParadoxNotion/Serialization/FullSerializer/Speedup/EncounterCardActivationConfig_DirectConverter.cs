/*
 * Handles the single member of EncounterCardActivationConfig, a blackboard bool parameter named
 * m_discardOnComplete, when the serializer writes or reads that type. DoSerialize stores the
 * parameter under the key of the same name, beside the default instance's value. DoDeserialize
 * reads that key back into the object from CreateInstance, and _versionInfo records the member for
 * ahead-of-time conversion.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class EncounterCardActivationConfig_DirectConverter : fsDirectConverter<EncounterCardActivationConfig>, fsIAotConverter {

        private static EncounterCardActivationConfig _defaultModel;
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    MemberName = "m_discardOnComplete",
                    JsonName = "m_discardOnComplete",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                }
            }
        };
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;

        /// <summary>
        /// The default is built once with the public constructor, so the comparison value is
        /// whatever that constructor puts in m_discardOnComplete.
        /// </summary>
        private static EncounterCardActivationConfig defaultModel => _defaultModel ??= new EncounterCardActivationConfig();

        protected override fsResult DoSerialize(EncounterCardActivationConfig model, Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            EncounterCardActivationConfig encounterCardActivationConfig = defaultModel;
            fsResult += SerializeMember(serialized, null, "m_discardOnComplete", model.m_discardOnComplete, encounterCardActivationConfig.m_discardOnComplete, false);
            return fsResult;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref EncounterCardActivationConfig model) {
            fsResult fsResult = fsResult.Success;
            // The BBParameter reference itself is passed by ref. Afterward the model holds
            // whatever reference the local contains, which may be a different object from the one
            // it started with.
            BBParameter<bool> bBParameter = model.m_discardOnComplete;
            fsResult += DeserializeMember(data, null, "m_discardOnComplete", ref bBParameter);
            model.m_discardOnComplete = bBParameter;
            return fsResult;
        }

        public override object CreateInstance(fsData data, Type storageType) {
            return new EncounterCardActivationConfig();
        }
    }
}
