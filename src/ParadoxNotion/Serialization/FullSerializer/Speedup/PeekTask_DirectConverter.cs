/*
 * Converts PeekTask objects to and from a JSON field dictionary for the FullSerializer without
 * reflection. Eleven members are named in the version info. DoSerialize writes ten of them: two
 * card lists, a container, two flags, an enum mode, two override texts and the two task-base
 * values. Each is written alongside the value from a lazily created default PeekTask.
 * DoDeserialize reads those ten plus "_node". Results from every member are merged into one
 * fsResult, and CreateInstance hands the framework a new, empty PeekTask to populate.
 */
using System;
using ParadoxNotion.Serialization.FullSerializer;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer.Speedup;
using UnityEngine;


namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class PeekTask_DirectConverter : fsDirectConverter<PeekTask> , fsIAotConverter{
        /// <summary>
        /// Holds the default PeekTask used as the comparison side in DoSerialize. It is shared by
        /// all instances of this converter.
        /// </summary>
        private static PeekTask _defaultModel;
        /// <summary>
        /// Lists each member with an identical JSON key and a storage type string. The types
        /// include the PeekTask.PeekMode enum, a plain string and a StringLink, next to the
        /// blackboard-wrapped card lists and container.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "m_cards", JsonName = "m_cards", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" }, new fsAotVersionInfo.Member() { MemberName = "m_clearList", JsonName = "m_clearList", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "m_cardsPeeked", JsonName = "m_cardsPeeked", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" }, new fsAotVersionInfo.Member() { MemberName = "m_sendToTarget", JsonName = "m_sendToTarget", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "m_container", JsonName = "m_container", StorageType = "NodeCanvas.Framework.BBParameter<CardContainer>" }, new fsAotVersionInfo.Member() { MemberName = "m_mode", JsonName = "m_mode", StorageType = "PeekTask.PeekMode" }, new fsAotVersionInfo.Member() { MemberName = "m_overrideText", JsonName = "m_overrideText", StorageType = "string" }, new fsAotVersionInfo.Member() { MemberName = "m_overridePromptText", JsonName = "m_overridePromptText", StorageType = "StringLink" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo => this._versionInfo;
        private static PeekTask defaultModel
        {
            get
            {
                // Created on the first call to the getter; after that, the same object is
                // returned.
                if (_defaultModel == null)
                    _defaultModel = new PeekTask();
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(PeekTask model, Dictionary<string, fsData> serialized)
        {
            fsResult success = fsResult.Success;
            // This is a reference to the shared default, not a new instance, so nothing here may
            // modify it without affecting later calls.
            PeekTask defaultClone = defaultModel;

            // m_cards and m_cardsPeeked are both BBParameter-wrapped List<CardLink>, so they go
            // through the same generic path with different keys and default values.
            success += SerializeMember<BBParameter<List<CardLink>>>(serialized, null, "m_cards", model.m_cards, defaultClone.m_cards);
            success += SerializeMember<bool>(serialized, null, "m_clearList", model.m_clearList, defaultClone.m_clearList);
            success += SerializeMember<BBParameter<List<CardLink>>>(serialized, null, "m_cardsPeeked", model.m_cardsPeeked, defaultClone.m_cardsPeeked);
            success += SerializeMember<bool>(serialized, null, "m_sendToTarget", model.m_sendToTarget, defaultClone.m_sendToTarget);
            success += SerializeMember<BBParameter<CardContainer>>(serialized, null, "m_container", model.m_container, defaultClone.m_container);
            // The enum member is passed as PeekTask.PeekMode, together with the default instance's
            // mode, the same way as the other members.
            success += SerializeMember<PeekTask.PeekMode>(serialized, null, "m_mode", model.m_mode, defaultClone.m_mode);
            // The raw override text and its StringLink counterpart are written under separate
            // keys, so each keeps its own value.
            success += SerializeMember<string>(serialized, null, "m_overrideText", model.m_overrideText, defaultClone.m_overrideText);
            success += SerializeMember<StringLink>(serialized, null, "m_overridePromptText", model.m_overridePromptText, defaultClone.m_overridePromptText);
            // These two task-base members end the list. The "_node" member from the version info
            // has no matching write here.
            success += SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultClone._isActive);
            success += SerializeMember<Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultClone.overrideAgent);

            // Returns the merged result of all ten writes. A failure in any one of them leaves the
            // total unsuccessful.
            return success;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PeekTask model)
        {
            var success = fsResult.Success;

            // Each member goes through a local seeded with the model's current value, is handed to
            // DeserializeMember by ref, and is then written back. A member the call leaves alone
            // therefore keeps its prior value.
            BBParameter<List<CardLink>> _bf_m_cards = model.m_cards;
            success += DeserializeMember<BBParameter<List<CardLink>>>(data, null, "m_cards", ref _bf_m_cards);
            model.m_cards = _bf_m_cards;

            bool _bf_m_clearList = model.m_clearList;
            success += DeserializeMember<bool>(data, null, "m_clearList", ref _bf_m_clearList);
            model.m_clearList = _bf_m_clearList;

            BBParameter<List<CardLink>> _bf_m_cardsPeeked = model.m_cardsPeeked;
            success += DeserializeMember<BBParameter<List<CardLink>>>(data, null, "m_cardsPeeked", ref _bf_m_cardsPeeked);
            model.m_cardsPeeked = _bf_m_cardsPeeked;

            bool _bf_m_sendToTarget = model.m_sendToTarget;
            success += DeserializeMember<bool>(data, null, "m_sendToTarget", ref _bf_m_sendToTarget);
            model.m_sendToTarget = _bf_m_sendToTarget;

            BBParameter<CardContainer> _bf_m_container = model.m_container;
            success += DeserializeMember<BBParameter<CardContainer>>(data, null, "m_container", ref _bf_m_container);
            model.m_container = _bf_m_container;

            // The mode is read as PeekTask.PeekMode, the same type DoSerialize used to write it.
            PeekTask.PeekMode _bf_m_mode = model.m_mode;
            success += DeserializeMember<PeekTask.PeekMode>(data, null, "m_mode", ref _bf_m_mode);
            model.m_mode = _bf_m_mode;

            string _bf_m_overrideText = model.m_overrideText;
            success += DeserializeMember<string>(data, null, "m_overrideText", ref _bf_m_overrideText);
            model.m_overrideText = _bf_m_overrideText;

            StringLink _bf_m_overridePromptText = model.m_overridePromptText;
            success += DeserializeMember<StringLink>(data, null, "m_overridePromptText", ref _bf_m_overridePromptText);
            model.m_overridePromptText = _bf_m_overridePromptText;

            // "_node" is read although DoSerialize writes no such key.
            Node _bf__node = model._node;
            success += DeserializeMember<Node>(data, null, "_node", ref _bf__node);
            model._node = _bf__node;

            bool _bf__isActive = model._isActive;
            success += DeserializeMember<bool>(data, null, "_isActive", ref _bf__isActive);
            model._isActive = _bf__isActive;

            Task.TaskAgent _bf_overrideAgent = model.overrideAgent;
            success += DeserializeMember<Task.TaskAgent>(data, null, "overrideAgent", ref _bf_overrideAgent);
            model.overrideAgent = _bf_overrideAgent;

            // Carries the merged outcome of all eleven reads.
            return success;
        }

        /// <summary>
        /// Returns a new PeekTask regardless of the data or storage type given. The version info
        /// marks this constructor as public.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new PeekTask();
        }
    }
}
