/*
 * Converts a DeckTamperCardSetTask to and from a JSON object: two CardSetLink blackboard
 * parameters for adding and removing, an m_hidden flag, and _node, _isActive and overrideAgent.
 * DoSerialize writes five keys and leaves out _node, while DoDeserialize reads all six into the
 * instance that CreateInstance creates. Each method sums the result of every member rather than
 * stopping at a failure. The member table, the key strings and the task's fields must be changed
 * together.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Bound to DeckTamperCardSetTask; fsIAotConverter exposes the six-member table through
    /// VersionInfo.
    /// </summary>
    public class DeckTamperCardSetTask_DirectConverter : fsDirectConverter<DeckTamperCardSetTask>, fsIAotConverter {
        fsAotVersionInfo
        _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member(){ MemberName = "m_addCardSet", JsonName = "m_addCardSet",StorageType = "NodeCanvas.Framework.BBParameter<CardSetLink>"},
                new fsAotVersionInfo.Member(){ MemberName = "m_removeCardSet", JsonName = "m_removeCardSet",StorageType = "NodeCanvas.Framework.BBParameter<CardSetLink>"},
                new fsAotVersionInfo.Member(){ MemberName = "m_hidden", JsonName = "m_hidden",StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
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

        static DeckTamperCardSetTask _defaultModel;

        /// <summary>
        /// Builds the default DeckTamperCardSetTask once, on first use, and returns that cached
        /// instance on every later read.
        /// </summary>
        static DeckTamperCardSetTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new DeckTamperCardSetTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes m_addCardSet, m_removeCardSet, m_hidden, _isActive and overrideAgent in that
        /// order, pairing each with the default model's value; _node is never written.
        /// </summary>
        protected override fsResult DoSerialize(DeckTamperCardSetTask model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            DeckTamperCardSetTask defaultModel = DeckTamperCardSetTask_DirectConverter.defaultModel;
            result += this.SerializeMember(serialized, null, "m_addCardSet", model.m_addCardSet, defaultModel.m_addCardSet);
            result += this.SerializeMember(serialized, null, "m_removeCardSet", model.m_removeCardSet, defaultModel.m_removeCardSet);
            result += this.SerializeMember(serialized, null, "m_hidden", model.m_hidden, defaultModel.m_hidden);
            result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return result;
        }

        /// <summary>
        /// Each of the six members is copied into a local, updated by ref from the key of the same
        /// name, and stored back, so a member keeps its current value unless DeserializeMember
        /// changes the local.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref DeckTamperCardSetTask model) {
            fsResult result = fsResult.Success;
            var t_m_addCardSet = model.m_addCardSet;
            result += this.DeserializeMember(data, null, "m_addCardSet", ref t_m_addCardSet);
            model.m_addCardSet = t_m_addCardSet;
            var t_m_removeCardSet = model.m_removeCardSet;
            result += this.DeserializeMember(data, null, "m_removeCardSet", ref t_m_removeCardSet);
            model.m_removeCardSet = t_m_removeCardSet;
            var t_m_hidden = model.m_hidden;
            result += this.DeserializeMember(data, null, "m_hidden", ref t_m_hidden);
            model.m_hidden = t_m_hidden;
            // _node is read here, but data written by DoSerialize carries no _node key.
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
        /// Returns a fresh DeckTamperCardSetTask from its public parameterless constructor without
        /// looking at data or storageType; DoDeserialize then fills it.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new DeckTamperCardSetTask();
        }
    }
}
