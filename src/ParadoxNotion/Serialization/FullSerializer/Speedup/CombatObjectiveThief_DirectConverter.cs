/*
 * Converts CombatObjectiveThief objects to and from FullSerializer's key-to-fsData dictionary form
 * by reading and writing each member directly. DoSerialize writes each listed member under its
 * JSON key and passes the matching value from a shared default-built instance along with it.
 * DoDeserialize reads the same keys back into an existing model. CreateInstance gives the
 * serializer a blank object to fill. The _versionInfo table repeats the member names, JSON keys
 * and storage types, so the table and both methods have to be changed together.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    // Template for automatically generating the direct converter for
    // CombatObjectiveThief.
    // The following type parameters must be replaced:
    //   CombatObjectiveThief -> IdentifierName of the type we generate a
    //                  converter for.
    // Always perform a global replace if you are modifying this template.
    //
    // The template makes the following assumptions:
    //   - Default ctor
    public class CombatObjectiveThief_DirectConverter : fsDirectConverter<CombatObjectiveThief>, fsIAotConverter {

        /// <summary>
        /// Metadata returned through fsIAotConverter.VersionInfo. Each entry pairs a member name
        /// with its JSON key and records its type as a string, for example
        /// "NodeCanvas.Framework.BBParameter&lt;int&gt;". IsConstructorPublic matches the public
        /// parameterless constructor that CreateInstance and defaultModel call.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    // MemberName and JsonName are the same in every entry here. The JSON strings
                    // must match the literal keys passed to SerializeMember and DeserializeMember
                    // below, or the table will describe keys that the methods never write or read.
                    MemberName = "m_numKilled",
                    JsonName = "m_numKilled",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_numEscaped",
                    JsonName = "m_numEscaped",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_wasEquipmentStolen",
                    JsonName = "m_wasEquipmentStolen",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_wasEquipmentRecovered",
                    JsonName = "m_wasEquipmentRecovered",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_stolenCard",
                    JsonName = "m_stolenCard",
                    StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_resourcesStolen",
                    JsonName = "m_resourcesStolen",
                    StorageType = "float"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_equipmentStolen",
                    JsonName = "m_equipmentStolen",
                    StorageType = "float"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_minFoodStolen",
                    JsonName = "m_minFoodStolen",
                    StorageType = "int"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_minGoldStolen",
                    JsonName = "m_minGoldStolen",
                    StorageType = "int"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_onlyStealEquipped",
                    JsonName = "m_onlyStealEquipped",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_successVar",
                    JsonName = "m_successVar",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_optional",
                    JsonName = "m_optional",
                    StorageType = "bool"
                }            }
        };

        /// <summary>
        /// This is an explicit interface implementation, so VersionInfo is reachable only through
        /// an fsIAotConverter reference and not as a public member of the converter.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        /// <summary>
        /// Static backing field, so one default instance is shared by every converter object for
        /// this type.
        /// </summary>
        private static CombatObjectiveThief _defaultModel;
        private static CombatObjectiveThief defaultModel {
            get {
                // Built lazily on the first serialization and kept afterwards, so the
                // parameterless constructor runs here only once.
                if (_defaultModel == null) {
                    _defaultModel = new CombatObjectiveThief();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes twelve members in a fixed order. Each call receives the model's value and the
        /// same member of the default instance. Results are combined with +, so a failing member
        /// does not stop the remaining calls. For example, if the fifth member fails, the other
        /// eleven are still written and the returned result carries that failure.
        /// </summary>
        protected override fsResult DoSerialize(CombatObjectiveThief model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            // Reads the default instance once, so every comparison value below comes from the same
            // object.
            var m = defaultModel;

            // Writes model.m_numKilled under the "m_numKilled" key, with the default instance's
            // m_numKilled passed as the reference value for that member.
            result += SerializeMember(serialized, null, "m_numKilled", model.m_numKilled, m.m_numKilled);
            result += SerializeMember(serialized, null, "m_numEscaped", model.m_numEscaped, m.m_numEscaped);
            result += SerializeMember(serialized, null, "m_wasEquipmentStolen", model.m_wasEquipmentStolen, m.m_wasEquipmentStolen);
            result += SerializeMember(serialized, null, "m_wasEquipmentRecovered", model.m_wasEquipmentRecovered, m.m_wasEquipmentRecovered);
            result += SerializeMember(serialized, null, "m_stolenCard", model.m_stolenCard, m.m_stolenCard);
            result += SerializeMember(serialized, null, "m_resourcesStolen", model.m_resourcesStolen, m.m_resourcesStolen);
            result += SerializeMember(serialized, null, "m_equipmentStolen", model.m_equipmentStolen, m.m_equipmentStolen);
            result += SerializeMember(serialized, null, "m_minFoodStolen", model.m_minFoodStolen, m.m_minFoodStolen);
            result += SerializeMember(serialized, null, "m_minGoldStolen", model.m_minGoldStolen, m.m_minGoldStolen);
            result += SerializeMember(serialized, null, "m_onlyStealEquipped", model.m_onlyStealEquipped, m.m_onlyStealEquipped);
            result += SerializeMember(serialized, null, "m_successVar", model.m_successVar, m.m_successVar);
            result += SerializeMember(serialized, null, "m_optional", model.m_optional, m.m_optional);
    
            return result;
        }

        /// <summary>
        /// Fills the model supplied by the caller, which is passed by ref. Each member follows the
        /// same three steps: copy the current value to a local, let DeserializeMember update it
        /// from the "m_..." key, then store it back.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref CombatObjectiveThief model) {
            var result = fsResult.Success;

            // The value goes through a local because a property cannot be passed by ref, and a
            // local works for either a field or a property. The local starts as the model's
            // current value, so if DeserializeMember leaves it untouched, the model keeps what it
            // already had.
            var t_numKilled = model.m_numKilled;
            result += DeserializeMember(data, null, "m_numKilled", ref t_numKilled);
            model.m_numKilled = t_numKilled;
            var t_numEscaped = model.m_numEscaped;
            result += DeserializeMember(data, null, "m_numEscaped", ref t_numEscaped);
            model.m_numEscaped = t_numEscaped;
            var t_wasEquipmentStolen = model.m_wasEquipmentStolen;
            result += DeserializeMember(data, null, "m_wasEquipmentStolen", ref t_wasEquipmentStolen);
            model.m_wasEquipmentStolen = t_wasEquipmentStolen;
            var t_wasEquipmentRecovered = model.m_wasEquipmentRecovered;
            result += DeserializeMember(data, null, "m_wasEquipmentRecovered", ref t_wasEquipmentRecovered);
            model.m_wasEquipmentRecovered = t_wasEquipmentRecovered;
            var t_stolenCard = model.m_stolenCard;
            result += DeserializeMember(data, null, "m_stolenCard", ref t_stolenCard);
            model.m_stolenCard = t_stolenCard;
            var t_resourcesStolen = model.m_resourcesStolen;
            result += DeserializeMember(data, null, "m_resourcesStolen", ref t_resourcesStolen);
            model.m_resourcesStolen = t_resourcesStolen;
            var t_equipmentStolen = model.m_equipmentStolen;
            result += DeserializeMember(data, null, "m_equipmentStolen", ref t_equipmentStolen);
            model.m_equipmentStolen = t_equipmentStolen;
            var t_minFoodStolen = model.m_minFoodStolen;
            result += DeserializeMember(data, null, "m_minFoodStolen", ref t_minFoodStolen);
            model.m_minFoodStolen = t_minFoodStolen;
            var t_minGoldStolen = model.m_minGoldStolen;
            result += DeserializeMember(data, null, "m_minGoldStolen", ref t_minGoldStolen);
            model.m_minGoldStolen = t_minGoldStolen;
            var t_onlyStealEquipped = model.m_onlyStealEquipped;
            result += DeserializeMember(data, null, "m_onlyStealEquipped", ref t_onlyStealEquipped);
            model.m_onlyStealEquipped = t_onlyStealEquipped;
            var t_successVar = model.m_successVar;
            result += DeserializeMember(data, null, "m_successVar", ref t_successVar);
            model.m_successVar = t_successVar;
            var t_optional = model.m_optional;
            result += DeserializeMember(data, null, "m_optional", ref t_optional);
            model.m_optional = t_optional;
    
            return result;
        }

        /// <summary>
        /// Ignores both data and storageType and always returns a new object built with the
        /// parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new CombatObjectiveThief();
        }
    }
}
