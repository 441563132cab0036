/*
 * Converts EquipmentCardActivationConfig, whose one serialized member is the blackboard bool
 * parameter m_forceEquip, without reflection. DoSerialize writes the parameter under the key
 * m_forceEquip alongside the default instance's value. DoDeserialize restores it from that key
 * into the instance that CreateInstance returns.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class EquipmentCardActivationConfig_DirectConverter : fsDirectConverter<EquipmentCardActivationConfig>, fsIAotConverter {

        private static EquipmentCardActivationConfig _defaultModel;
        /// <summary>
        /// Lists the single member for the ahead-of-time path; its JsonName must match the string
        /// used in both methods.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    MemberName = "m_forceEquip",
                    JsonName = "m_forceEquip",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                }
            }
        };
        /// <summary>
        /// VersionInfo is implemented explicitly, so it can be reached only through an
        /// fsIAotConverter reference.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;

        private static EquipmentCardActivationConfig defaultModel => _defaultModel ??= new EquipmentCardActivationConfig();

        protected override fsResult DoSerialize(EquipmentCardActivationConfig model, Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            EquipmentCardActivationConfig equipmentCardActivationConfig = defaultModel;
            fsResult += SerializeMember(serialized, null, "m_forceEquip", model.m_forceEquip, equipmentCardActivationConfig.m_forceEquip, false);
            return fsResult;
        }

        /// <summary>
        /// The one member call's result is the method's result, and the local is written back into
        /// m_forceEquip whether or not that call succeeded.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref EquipmentCardActivationConfig model) {
            fsResult fsResult = fsResult.Success;
            BBParameter<bool> bBParameter = model.m_forceEquip;
            fsResult += DeserializeMember(data, null, "m_forceEquip", ref bBParameter);
            model.m_forceEquip = bBParameter;
            return fsResult;
        }

        public override object CreateInstance(fsData data, Type storageType) {
            return new EquipmentCardActivationConfig();
        }
    }
}
