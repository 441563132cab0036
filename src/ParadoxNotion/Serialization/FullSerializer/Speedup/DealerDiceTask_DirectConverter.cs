/*
 * Converts a DealerDiceTask to and from a JSON object with explicit calls for each member: three
 * StringLink texts, a nested ActionTask in m_confirmTask, and _node, _isActive and overrideAgent.
 * DoSerialize writes six keys and omits _node, while DoDeserialize reads all seven into an
 * instance from CreateInstance. Results from every member are summed rather than stopping at the
 * first failure. The member table, the key strings and the task's fields must be changed together.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Bound to DealerDiceTask through the generic base; fsIAotConverter exposes the seven-member
    /// table through VersionInfo.
    /// </summary>
    public class DealerDiceTask_DirectConverter : fsDirectConverter<DealerDiceTask>, fsIAotConverter {
        fsAotVersionInfo
        _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member(){ MemberName = "m_title", JsonName = "m_title",StorageType = "StringLink"},
                new fsAotVersionInfo.Member(){ MemberName = "m_select", JsonName = "m_select",StorageType = "StringLink"},
                new fsAotVersionInfo.Member(){ MemberName = "m_cancel", JsonName = "m_cancel",StorageType = "StringLink"},
                new fsAotVersionInfo.Member(){ MemberName = "m_confirmTask", JsonName = "m_confirmTask",StorageType = "NodeCanvas.Framework.ActionTask"},
                new fsAotVersionInfo.Member(){ MemberName = "_node", JsonName = "_node",StorageType = "NodeCanvas.Framework.Node"},
                new fsAotVersionInfo.Member(){ MemberName = "_isActive", JsonName = "_isActive",StorageType = "bool"},
                new fsAotVersionInfo.Member(){ MemberName = "overrideAgent", JsonName = "overrideAgent",StorageType = "NodeCanvas.Framework.Task.TaskAgent"},
            }
        };

        /// <summary>
        /// Hands out the same table object on each read.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        static DealerDiceTask _defaultModel;

        /// <summary>
        /// Lazily creates one DealerDiceTask shared by all converters of this type; each later read
        /// returns that cached instance.
        /// </summary>
        static DealerDiceTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new DealerDiceTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes one entry per member in table order except _node, passing the default model's
        /// matching value with each.
        /// </summary>
        protected override fsResult DoSerialize(DealerDiceTask model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            DealerDiceTask defaultModel = DealerDiceTask_DirectConverter.defaultModel;
            result += this.SerializeMember(serialized, null, "m_title", model.m_title, defaultModel.m_title);
            result += this.SerializeMember(serialized, null, "m_select", model.m_select, defaultModel.m_select);
            result += this.SerializeMember(serialized, null, "m_cancel", model.m_cancel, defaultModel.m_cancel);
            // m_confirmTask holds another task object; it goes to SerializeMember as a single
            // member, and how its contents are written is left to that call.
            result += this.SerializeMember(serialized, null, "m_confirmTask", model.m_confirmTask, defaultModel.m_confirmTask);
            result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return result;
        }

        /// <summary>
        /// Reads all seven keys into the existing model through locals seeded with the current
        /// values, so a member is only changed if DeserializeMember replaces its local.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref DealerDiceTask model) {
            fsResult result = fsResult.Success;
            var t_m_title = model.m_title;
            result += this.DeserializeMember(data, null, "m_title", ref t_m_title);
            model.m_title = t_m_title;
            var t_m_select = model.m_select;
            result += this.DeserializeMember(data, null, "m_select", ref t_m_select);
            model.m_select = t_m_select;
            var t_m_cancel = model.m_cancel;
            result += this.DeserializeMember(data, null, "m_cancel", ref t_m_cancel);
            model.m_cancel = t_m_cancel;
            // The current confirm task goes into the local first so that DeserializeMember sees
            // it; whatever the local holds afterwards replaces the field.
            var t_m_confirmTask = model.m_confirmTask;
            result += this.DeserializeMember(data, null, "m_confirmTask", ref t_m_confirmTask);
            model.m_confirmTask = t_m_confirmTask;
            // No _node key is written by DoSerialize, so output from this converter offers nothing
            // for this read.
            var t__node = model._node;
            result += this.DeserializeMember(data, null, "_node", ref t__node);
            model._node = t__node;
            var t__isActive = model._isActive;
            result += this.DeserializeMember(data, null, "_isActive", ref t__isActive);
            model._isActive = t__isActive;
            var t_overrideAgent = model.overrideAgent;
            result += this.DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            return result;
        }

        /// <summary>
        /// Returns a new DealerDiceTask from its public parameterless constructor and ignores both
        /// arguments.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new DealerDiceTask();
        }
    }
}
