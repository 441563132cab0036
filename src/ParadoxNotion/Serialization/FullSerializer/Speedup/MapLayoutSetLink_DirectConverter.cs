/*
 * Maps a MapLayoutSetLink onto a FullSerializer JSON dictionary and back through direct member
 * access. DoSerialize emits m_id and m_assetGuid, and gives each the matching value from a default
 * instance created on first use. DoDeserialize assigns the same two keys onto a fresh object
 * returned by CreateInstance. Results from the per-member calls are combined with +=, which keeps
 * going after a failure and reports failure if any call failed.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class MapLayoutSetLink_DirectConverter : fsDirectConverter<MapLayoutSetLink>, fsIAotConverter
    {
        private static MapLayoutSetLink _defaultModel;

        private fsAotVersionInfo _versionInfo =
            new fsAotVersionInfo()
            {
                IsConstructorPublic = true,
                Members = new fsAotVersionInfo.Member[]
                {
				new fsAotVersionInfo.Member()
				{
					MemberName = "m_id",
					JsonName = "m_id",
					StorageType = "string"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "m_assetGuid",
					JsonName = "m_assetGuid",
					StorageType = "string"
				}
                }
            };

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
        private static MapLayoutSetLink defaultModel
        {
            get
            {
                // Casting null to AssetLink makes == resolve against AssetLink. The default
                // instance is created on the first call and reused afterwards.
                if (_defaultModel == (AssetLink)null)
                {
                    _defaultModel = new MapLayoutSetLink();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(MapLayoutSetLink model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var defaultModelObject = defaultModel;

            result += SerializeMember<string>(serialized, null,  "m_id", model.m_id, defaultModelObject.m_id);
            result += SerializeMember<string>(serialized, null,  "m_assetGuid", model.m_assetGuid, defaultModelObject.m_assetGuid);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref MapLayoutSetLink model)
        {
            var result = fsResult.Success;

            
            // The member goes through a local so the out argument also works if m_id is a
            // property. The value read replaces whatever the new instance held.
            var model_m_id = model.m_id;
            result += DeserializeMember(data, null, "m_id", out model_m_id);
            model.m_id = model_m_id;

            var model_m_assetGuid = model.m_assetGuid;
            result += DeserializeMember(data, null, "m_assetGuid", out model_m_assetGuid);
            model.m_assetGuid = model_m_assetGuid;


            return result;
        }

        public override object CreateInstance(fsData data, Type storageType)
        {
            return new MapLayoutSetLink();
        }
    }
}
