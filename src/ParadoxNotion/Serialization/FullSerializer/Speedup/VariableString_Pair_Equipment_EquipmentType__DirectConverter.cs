/*
 * Maps a VariableString.Pair over Equipment.EquipmentType to a FullSerializer dictionary and back.
 * It handles m_variable, a BBParameter, and the string Key, under keys that match their member
 * names. The serialize path does no comparison itself: it hands each model value and the matching
 * default-instance value to SerializeMember. The deserialize path reads the same two keys into the
 * instance from CreateInstance, and the version info names the same members.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class VariableString_Pair_Equipment_EquipmentType__DirectConverter : fsDirectConverter<VariableString.Pair<Equipment.EquipmentType>>, fsIAotConverter
    {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[] {
				new fsAotVersionInfo.Member {
					MemberName = "m_variable",
					JsonName = "m_variable",
					StorageType = "NodeCanvas.Framework.BBParameter<Equipment.EquipmentType>"
				},
				new fsAotVersionInfo.Member {
					MemberName = "Key",
					JsonName = "Key",
					StorageType = "string"
				}
			}
        };

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// One default instance serves all converters of this type, and it is created on the first
        /// read of defaultModel.
        /// </summary>
        private static VariableString.Pair<Equipment.EquipmentType> _defaultModel;
        private static VariableString.Pair<Equipment.EquipmentType> defaultModel
        {
            get
            {
                if (_defaultModel == null) {
                    _defaultModel = new VariableString.Pair<Equipment.EquipmentType>();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(VariableString.Pair<Equipment.EquipmentType> model, Dictionary<string, fsData> serialized)
        {
            // Starts as success; each member's result is added on, so the returned value reflects
            // both calls and not just the last one.
            var result = fsResult.Success;
            
            var m = defaultModel;
            result += SerializeMember(serialized, null, "m_variable", model.m_variable, m.m_variable);
            result += SerializeMember(serialized, null, "Key", model.Key, m.Key);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref VariableString.Pair<Equipment.EquipmentType> model)
        {
            var result = fsResult.Success;

            {
                NodeCanvas.Framework.BBParameter<Equipment.EquipmentType> tmp = model.m_variable;
                // tmp is passed as out, so the assignment below stores the callee's value even
                // when the key is absent or fails to convert.
                result += DeserializeMember(data, null, "m_variable", out tmp);
                model.m_variable = tmp;
            }
            {
                string tmp = model.Key;
                result += DeserializeMember(data, null, "Key", out tmp);
                model.Key = tmp;
            }

            return result;
        }

        public override object CreateInstance(fsData data, Type storageType)
        {
            // Each call returns a distinct new object, and data and storageType are not consulted.
            return new VariableString.Pair<Equipment.EquipmentType>();
        }
    }
}
