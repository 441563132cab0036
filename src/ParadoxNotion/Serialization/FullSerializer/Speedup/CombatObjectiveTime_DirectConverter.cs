/*
 * Direct FullSerializer converter for CombatObjectiveTime with three members: m_mode, m_successVar
 * and m_optional. Serialization writes each member next to the value from a cached default
 * instance. Deserialization reads the same keys back into the given model. The key strings appear
 * in _versionInfo and in both methods, and must stay identical in all three places.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    // Template for automatically generating the direct converter for
    // CombatObjectiveTime.
    // The following type parameters must be replaced:
    //   CombatObjectiveTime -> IdentifierName of the type we generate a
    //                  converter for.
    // Always perform a global replace if you are modifying this template.
    //
    // The template makes the following assumptions:
    //   - Default ctor
    public class CombatObjectiveTime_DirectConverter : fsDirectConverter<CombatObjectiveTime>, fsIAotConverter {

        /// <summary>
        /// The storage type strings follow the declared member types.
        /// "CombatObjectiveTime.CompleteMode" names a type nested in CombatObjectiveTime.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    // The JSON key equals the member name, so renaming the member without changing
                    // this string and the method keys breaks the lookup of saved data.
                    MemberName = "m_mode",
                    JsonName = "m_mode",
                    StorageType = "CombatObjectiveTime.CompleteMode"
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

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        private static CombatObjectiveTime _defaultModel;
        /// <summary>
        /// Built on first use by the parameterless constructor and shared by all serializations of
        /// this type.
        /// </summary>
        private static CombatObjectiveTime defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new CombatObjectiveTime();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes the three members in declaration order. Each result is added to the total, so all
        /// three calls run even if one fails.
        /// </summary>
        protected override fsResult DoSerialize(CombatObjectiveTime model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var m = defaultModel;

            result += SerializeMember(serialized, null, "m_mode", model.m_mode, m.m_mode);
            result += SerializeMember(serialized, null, "m_successVar", model.m_successVar, m.m_successVar);
            result += SerializeMember(serialized, null, "m_optional", model.m_optional, m.m_optional);
    
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref CombatObjectiveTime model) {
            var result = fsResult.Success;

            // The local starts with the model's current m_mode. Whatever DeserializeMember leaves
            // in it is written back.
            var t_mode = model.m_mode;
            result += DeserializeMember(data, null, "m_mode", ref t_mode);
            model.m_mode = t_mode;
            var t_successVar = model.m_successVar;
            result += DeserializeMember(data, null, "m_successVar", ref t_successVar);
            model.m_successVar = t_successVar;
            var t_optional = model.m_optional;
            result += DeserializeMember(data, null, "m_optional", ref t_optional);
            model.m_optional = t_optional;
    
            return result;
        }

        /// <summary>
        /// Creates an empty CombatObjectiveTime whatever data or storageType say. DoDeserialize
        /// then fills in its members.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new CombatObjectiveTime();
        }
    }
}
