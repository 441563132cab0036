/*
 * Converts AddonLink to and from fsData. AddonLink carries only two string members, m_id and
 * m_assetGuid, and no task-level fields, so both methods handle exactly those two keys in the same
 * order. A lazily created static default link is passed beside each value when writing.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class AddonLink_DirectConverter : fsDirectConverter<AddonLink>, fsIAotConverter
    {
		private static AddonLink _defaultModel;
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member { MemberName = "m_id", JsonName = "m_id", StorageType = "string" },
                new fsAotVersionInfo.Member { MemberName = "m_assetGuid", JsonName = "m_assetGuid", StorageType = "string" }
            }
        };
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }
        private static AddonLink defaultModel
		{ 
			get 
			{
                // The null test is made on the value cast to AssetLink. The == chosen at compile
                // time is therefore any operator declared for AssetLink or its base types,
                // otherwise a reference comparison.
                if ((AssetLink)_defaultModel == null) { _defaultModel = new AddonLink(); }
			    return _defaultModel;
			}
        }
        protected override fsResult DoSerialize(AddonLink model, System.Collections.Generic.Dictionary<string, fsData> serialized )
        {
            fsResult result = fsResult.Success;
            var defaultModel = AddonLink_DirectConverter.defaultModel;
            // Both strings are passed along with the default link's strings, and the results are
            // merged with +=.
            result += SerializeMember(serialized, null, "m_id", model.m_id, defaultModel.m_id);
            result += SerializeMember(serialized, null, "m_assetGuid", model.m_assetGuid, defaultModel.m_assetGuid);
            return result;
        }
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref AddonLink model )
        {
            fsResult result = fsResult.Success;
            // Each string goes through a local because the ref call needs a variable. The link
            // receives whatever the local holds afterwards.
            var tempm_id = model.m_id;
            result += DeserializeMember(data, null, "m_id", ref tempm_id);
            model.m_id = tempm_id;
            var tempm_assetGuid = model.m_assetGuid;
            result += DeserializeMember(data, null, "m_assetGuid", ref tempm_assetGuid);
            model.m_assetGuid = tempm_assetGuid;
            return result;
        }
        public override object CreateInstance(fsData data, System.Type storageType) 
		{
			return new AddonLink();
        }
    }
}
