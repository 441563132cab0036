/*
 * Converts SetCardTitleTask objects to and from a dictionary of fsData values keyed by member
 * name. For output, DoSerialize hands SerializeMember each field of the model with the same field
 * of one shared default task; for input, CreateInstance creates a blank task and DoDeserialize
 * copies each decoded value into it through the ref parameter. All key strings must equal the
 * JsonName entries of the VersionInfo table.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class SetCardTitleTask_DirectConverter : fsDirectConverter<SetCardTitleTask>, fsIAotConverter
    {
        private static SetCardTitleTask _defaultModel;
        /// <summary>
        /// Four entries; m_title is recorded as a BBParameter of StringLink, and each JsonName
        /// repeats its MemberName.
        /// </summary>
        private fsAotVersionInfo _versionInfo =
            new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[4] { new fsAotVersionInfo.Member() { MemberName = "m_title", JsonName = "m_title", StorageType = "NodeCanvas.Framework.BBParameter<StringLink>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }
        };

        public SetCardTitleTask_DirectConverter()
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
        /// Instantiated on the first read only; later reads, from any instance of this converter,
        /// return the same task.
        /// </summary>
        private static SetCardTitleTask defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new SetCardTitleTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Three keys are written; success gathers every result, so the caller sees a failure from
        /// any of them while the rest are still written.
        /// </summary>
        protected override fsResult DoSerialize(SetCardTitleTask model, System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            fsResult success = fsResult.Success;
            SetCardTitleTask other = defaultModel;

            success += SerializeMember(serialized, null, "m_title", model.m_title, other.m_title);
            success += SerializeMember(serialized, null, "_isActive", model._isActive, other._isActive);
            success += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, other.overrideAgent);
            return success;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref SetCardTitleTask model)
        {
            fsResult success = fsResult.Success;

            // Passing the local as out means DeserializeMember's assignment always lands in
            // m_title, so a missing "m_title" key does not preserve the earlier value; the three
            // blocks below follow the same rule.
            var t_m_title = model.m_title;
            success += DeserializeMember(data, null, "m_title", out t_m_title);
            model.m_title = t_m_title;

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
        /// Returns a new task every time, without looking at data or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new SetCardTitleTask();
        }
    }
}
