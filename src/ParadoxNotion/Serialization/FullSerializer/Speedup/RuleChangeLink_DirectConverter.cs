/*
 * Converts RuleChangeLink objects to and from an fsData dictionary holding three string members
 * under keys equal to their field names. DoSerialize passes each field with the matching field of
 * one lazily made default instance, and DoDeserialize writes each decoded string back into the
 * model passed by ref.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class RuleChangeLink_DirectConverter : fsDirectConverter<RuleChangeLink>, fsIAotConverter
	{
		private static RuleChangeLink _defaultModel;
		/// <summary>
		/// The three MemberName values double as JSON keys, so renaming a field means changing the
		/// entry here and the literals in both methods.
		/// </summary>
		private fsAotVersionInfo _versionInfo =
			new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[3] { new fsAotVersionInfo.Member() { MemberName = "m_instanceId", JsonName = "m_instanceId", StorageType = "string" }, new fsAotVersionInfo.Member() { MemberName = "m_id", JsonName = "m_id", StorageType = "string" }, new fsAotVersionInfo.Member() { MemberName = "m_assetGuid", JsonName = "m_assetGuid", StorageType = "string" } }
};

		public RuleChangeLink_DirectConverter()
		{
		}

		fsAotVersionInfo fsIAotConverter.VersionInfo
		{
			get
			{
				return this._versionInfo;
			}
		}

		/// <summary>
		/// One shared instance, created on first read; its fields are only read.
		/// </summary>
		private static RuleChangeLink defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new RuleChangeLink();
				}
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(RuleChangeLink model, System.Collections.Generic.Dictionary<string, fsData> serialized)
		{
			fsResult success = fsResult.Success;
			RuleChangeLink other = defaultModel;

			// The results of the three calls are summed into success, so a failure on m_instanceId
			// does not skip m_id or m_assetGuid.
			success += SerializeMember(serialized, null, "m_instanceId", model.m_instanceId, other.m_instanceId);
			success += SerializeMember(serialized, null, "m_id", model.m_id, other.m_id);
			success += SerializeMember(serialized, null, "m_assetGuid", model.m_assetGuid, other.m_assetGuid);
			return success;
		}

		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref RuleChangeLink model)
		{
			fsResult success = fsResult.Success;

			// The out argument means the field is reassigned with DeserializeMember's value
			// whether or not the key exists.
			var t_m_instanceId = model.m_instanceId;
			success += DeserializeMember(data, null, "m_instanceId", out t_m_instanceId);
			model.m_instanceId = t_m_instanceId;

			var t_m_id = model.m_id;
			success += DeserializeMember(data, null, "m_id", out t_m_id);
			model.m_id = t_m_id;

			var t_m_assetGuid = model.m_assetGuid;
			success += DeserializeMember(data, null, "m_assetGuid", out t_m_assetGuid);
			model.m_assetGuid = t_m_assetGuid;
			return success;
		}

		/// <summary>
		/// Returns a new RuleChangeLink regardless of the arguments.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType)
		{
			return new RuleChangeLink();
		}
	}
}
