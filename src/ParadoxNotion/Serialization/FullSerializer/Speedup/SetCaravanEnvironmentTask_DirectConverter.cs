/*
 * Converts SetCaravanEnvironmentTask objects to and from an fsData dictionary keyed by member
 * name. DoSerialize passes each field with its counterpart on a shared default task; DoDeserialize
 * fills the task that CreateInstance produced, member by member through the ref parameter. Keys
 * must match the four JsonName values in VersionInfo.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class SetCaravanEnvironmentTask_DirectConverter : fsDirectConverter<SetCaravanEnvironmentTask>, fsIAotConverter
	{
		private static SetCaravanEnvironmentTask _defaultModel;
		/// <summary>
		/// Four entries; m_caravanEnvironment is described as a BBParameter of
		/// EnvironmentStateCaravanType, given as a string the compiler does not check against the
		/// field.
		/// </summary>
		private fsAotVersionInfo _versionInfo =
			new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[4] { new fsAotVersionInfo.Member() { MemberName = "m_caravanEnvironment", JsonName = "m_caravanEnvironment", StorageType = "NodeCanvas.Framework.BBParameter<Defiant.EnvironmentalStates.EnvironmentStateCaravanType>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }
};

		public SetCaravanEnvironmentTask_DirectConverter()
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
		/// Created lazily and shared; DoSerialize reads its fields but never assigns them.
		/// </summary>
		private static SetCaravanEnvironmentTask defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new SetCaravanEnvironmentTask();
				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// Three keys are written here; success accumulates each SerializeMember result so a
		/// failure is reported without skipping later members.
		/// </summary>
		protected override fsResult DoSerialize(SetCaravanEnvironmentTask model, System.Collections.Generic.Dictionary<string, fsData> serialized)
		{
			fsResult success = fsResult.Success;
			SetCaravanEnvironmentTask other = defaultModel;

			success += SerializeMember(serialized, null, "m_caravanEnvironment", model.m_caravanEnvironment, other.m_caravanEnvironment);
			success += SerializeMember(serialized, null, "_isActive", model._isActive, other._isActive);
			success += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, other.overrideAgent);
			return success;
		}

		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref SetCaravanEnvironmentTask model)
		{
			fsResult success = fsResult.Success;

			// DeserializeMember must assign its out argument, so m_caravanEnvironment is replaced
			// by that value on every call, key present or not.
			var t_m_caravanEnvironment = model.m_caravanEnvironment;
			success += DeserializeMember(data, null, "m_caravanEnvironment", out t_m_caravanEnvironment);
			model.m_caravanEnvironment = t_m_caravanEnvironment;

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
		/// Ignores both arguments and always builds the task with its parameterless constructor.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType)
		{
			return new SetCaravanEnvironmentTask();
		}
	}
}
