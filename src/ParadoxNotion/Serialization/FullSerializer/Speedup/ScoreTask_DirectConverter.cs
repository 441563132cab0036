/*
 * Converts ScoreTask objects to and from an fsData dictionary keyed by member name. DoSerialize
 * pairs each field with the same field of a shared default task, CreateInstance makes an empty
 * task, and DoDeserialize fills it field by field; the keys match the four entries in the
 * VersionInfo table.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class ScoreTask_DirectConverter : fsDirectConverter<ScoreTask>, fsIAotConverter
	{
		private static ScoreTask _defaultModel;
		/// <summary>
		/// JsonName equals MemberName in all four entries, matching the literal keys used below.
		/// </summary>
		private fsAotVersionInfo _versionInfo =
			new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[4] { new fsAotVersionInfo.Member() { MemberName = "m_scoreCategory", JsonName = "m_scoreCategory", StorageType = "NodeCanvas.Framework.BBParameter<ScoreCategoryEnum>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }
};

		public ScoreTask_DirectConverter()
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
		/// Created the first time it is read and then reused by every DoSerialize call.
		/// </summary>
		private static ScoreTask defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new ScoreTask();
				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// Three keys are written, with the results combined in success rather than stopping at the
		/// first failure.
		/// </summary>
		protected override fsResult DoSerialize(ScoreTask model, System.Collections.Generic.Dictionary<string, fsData> serialized)
		{
			fsResult success = fsResult.Success;
			ScoreTask other = defaultModel;

			success += SerializeMember(serialized, null, "m_scoreCategory", model.m_scoreCategory, other.m_scoreCategory);
			success += SerializeMember(serialized, null, "_isActive", model._isActive, other._isActive);
			success += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, other.overrideAgent);
			return success;
		}

		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ScoreTask model)
		{
			fsResult success = fsResult.Success;

			// The out parameter forces DeserializeMember to supply the value, so m_scoreCategory
			// is overwritten even when its key is absent.
			var t_m_scoreCategory = model.m_scoreCategory;
			success += DeserializeMember(data, null, "m_scoreCategory", out t_m_scoreCategory);
			model.m_scoreCategory = t_m_scoreCategory;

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
		/// Always a fresh ScoreTask; neither argument affects the result.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType)
		{
			return new ScoreTask();
		}
	}
}
