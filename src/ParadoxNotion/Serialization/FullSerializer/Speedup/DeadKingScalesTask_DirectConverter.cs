/*
 * Converts a DeadKingScalesTask to and from a JSON object with explicit calls for each member:
 * three StringLink members plus _node, _isActive and overrideAgent. DoSerialize writes five keys
 * and leaves out _node, while DoDeserialize reads all six back into the instance that
 * CreateInstance creates. The member table, the key strings and the task's fields must stay in
 * step.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Tied to DeadKingScalesTask by the generic base; VersionInfo exposes the six-member table to
    /// fsIAotConverter callers.
    /// </summary>
    public class DeadKingScalesTask_DirectConverter : fsDirectConverter<DeadKingScalesTask>, fsIAotConverter {
        fsAotVersionInfo
        _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member(){ MemberName = "m_title", JsonName = "m_title",StorageType = "StringLink"},
                new fsAotVersionInfo.Member(){ MemberName = "m_select", JsonName = "m_select",StorageType = "StringLink"},
                new fsAotVersionInfo.Member(){ MemberName = "m_cancel", JsonName = "m_cancel",StorageType = "StringLink"},
                new fsAotVersionInfo.Member(){ MemberName = "_node", JsonName = "_node",StorageType = "NodeCanvas.Framework.Node"},
                new fsAotVersionInfo.Member(){ MemberName = "_isActive", JsonName = "_isActive",StorageType = "bool"},
                new fsAotVersionInfo.Member(){ MemberName = "overrideAgent", JsonName = "overrideAgent",StorageType = "NodeCanvas.Framework.Task.TaskAgent"},
            }
        };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        static DeadKingScalesTask _defaultModel;

        /// <summary>
        /// Creates the shared default on first use and reuses it afterwards; it serves only as the
        /// reference value for each member in DoSerialize and is never written to here.
        /// </summary>
        static DeadKingScalesTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new DeadKingScalesTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Each of m_title, m_select and m_cancel is written together with the default model's
        /// value for that member. Results are summed, so one failure does not halt the remaining
        /// members.
        /// </summary>
        protected override fsResult DoSerialize(DeadKingScalesTask model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            DeadKingScalesTask defaultModel = DeadKingScalesTask_DirectConverter.defaultModel;
            result += this.SerializeMember(serialized, null, "m_title", model.m_title, defaultModel.m_title);
            result += this.SerializeMember(serialized, null, "m_select", model.m_select, defaultModel.m_select);
            result += this.SerializeMember(serialized, null, "m_cancel", model.m_cancel, defaultModel.m_cancel);
            result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return result;
        }

        /// <summary>
        /// Every member goes through a local seeded with its current value, updated by ref from the
        /// JSON key, then stored back. A field therefore keeps its current value unless
        /// DeserializeMember replaces the local.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref DeadKingScalesTask model) {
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
            // Reads _node even though DoSerialize emits no _node key.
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
        /// Always returns a new DeadKingScalesTask without consulting the data or the storage type.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new DeadKingScalesTask();
        }
    }
}
