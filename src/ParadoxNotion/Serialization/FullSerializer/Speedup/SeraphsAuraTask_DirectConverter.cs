/*
 * Converts SeraphsAuraTask objects to and from an fsData dictionary keyed by member name.
 * DoSerialize sends each field with the matching field of one shared default task, and after
 * CreateInstance makes a blank task, DoDeserialize assigns every decoded member back through the
 * ref parameter. The key literals must match the four-entry VersionInfo table.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class SeraphsAuraTask_DirectConverter : fsDirectConverter<SeraphsAuraTask>, fsIAotConverter
	{
		private static SeraphsAuraTask _defaultModel;
		/// <summary>
		/// Four entries with JsonName equal to MemberName; m_cardAppearancePrefab is recorded with
		/// the plain CardAppearanceLink storage type.
		/// </summary>
		private fsAotVersionInfo _versionInfo =
			new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[4] { new fsAotVersionInfo.Member() { MemberName = "m_cardAppearancePrefab", JsonName = "m_cardAppearancePrefab", StorageType = "CardAppearanceLink" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }
};

		public SeraphsAuraTask_DirectConverter()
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
		/// Built on the first read and then reused, so all serializations of this type share one
		/// default task.
		/// </summary>
		private static SeraphsAuraTask defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new SeraphsAuraTask();
				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// Three keys written; a failed member is recorded in success and the following calls still
		/// run.
		/// </summary>
		protected override fsResult DoSerialize(SeraphsAuraTask model, System.Collections.Generic.Dictionary<string, fsData> serialized)
		{
			fsResult success = fsResult.Success;
			SeraphsAuraTask other = defaultModel;

			success += SerializeMember(serialized, null, "m_cardAppearancePrefab", model.m_cardAppearancePrefab, other.m_cardAppearancePrefab);
			success += SerializeMember(serialized, null, "_isActive", model._isActive, other._isActive);
			success += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, other.overrideAgent);
			return success;
		}

		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref SeraphsAuraTask model)
		{
			fsResult success = fsResult.Success;

			// Since the variable is passed as out, the field takes DeserializeMember's assignment
			// even if data has no "m_cardAppearancePrefab" entry; the other three blocks behave
			// the same way.
			var t_m_cardAppearancePrefab = model.m_cardAppearancePrefab;
			success += DeserializeMember(data, null, "m_cardAppearancePrefab", out t_m_cardAppearancePrefab);
			model.m_cardAppearancePrefab = t_m_cardAppearancePrefab;

			var t__node = model._node;
			success += DeserializeMember(data, null, "_node", out t__node);
			model._node = t__node;

			var t__isActive = model._isActive;
			success += DeserializeMember(data, null, "_isActive", out t__isActive);
			model._isActive = t__isActive;

			var t_overrideAgent = model.overrideAgent;
			success += DeserializeMember(data, null, "overrideAgent", out t_overrideAgent);
			model.overrideAgent = t_overrideAgent;
			return success;
		}

		/// <summary>
		/// Always returns a new task; data and storageType are unused.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType)
		{
			return new SeraphsAuraTask();
		}
	}
}
