/*
 * Converts a VariableString.PairContainer to and from a FullSerializer dictionary by hand, one
 * member at a time, for its two members Pair and Key. DoSerialize writes each member next to the
 * matching value of one shared default instance. DoDeserialize reads each key back into the
 * instance that CreateInstance built. The version info describes the same two members for the
 * ahead-of-time converter interface.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class VariableString_PairContainer_DirectConverter : fsDirectConverter<VariableString.PairContainer>, fsIAotConverter
    {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[] {
				new fsAotVersionInfo.Member {
					MemberName = "Pair",
					JsonName = "Pair",
					StorageType = "VariableString.Pair"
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
        /// Static, so one default instance serves every call and every converter of this type. It
        /// is built on the first read of defaultModel and only read here, so changing it would
        /// change the reference values every later DoSerialize passes.
        /// </summary>
        private static VariableString.PairContainer _defaultModel;
        private static VariableString.PairContainer defaultModel
        {
            get
            {
                if (_defaultModel == null) {
                    _defaultModel = new VariableString.PairContainer();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(VariableString.PairContainer model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            
            var m = defaultModel;
            // Each outcome is folded into result with +=, and nothing returns early, so a failure
            // on Pair still lets Key be written.
            result += SerializeMember(serialized, null, "Pair", model.Pair, m.Pair);
            result += SerializeMember(serialized, null, "Key", model.Key, m.Key);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref VariableString.PairContainer model)
        {
            var result = fsResult.Success;

            {
                VariableString.Pair tmp = model.Pair;
                result += DeserializeMember(data, null, "Pair", out tmp);
                // model.Pair takes whatever DeserializeMember assigned to the out variable tmp,
                // even when that call reports a failure.
                model.Pair = tmp;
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
            // Ignores data and storageType; the new instance from the parameterless constructor is
            // the object that deserialization then fills in.
            return new VariableString.PairContainer();
        }
    }
}
