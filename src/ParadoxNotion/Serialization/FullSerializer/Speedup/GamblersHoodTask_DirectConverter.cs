/*
 * Maps a GamblersHoodTask to and from a dictionary of fsData keyed by field name, covering five
 * members. Two are StringLink fields, m_title and m_cancel; the others are the node, the active
 * flag and the agent override. DoDeserialize fills a task that CreateInstance has just built.
 * DoSerialize writes every listed member except _node, passing each with its counterpart on one
 * shared default task.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {


    public class GamblersHoodTask_DirectConverter : fsDirectConverter<GamblersHoodTask>, fsIAotConverter {

        /// <summary>
        /// Lazily assigned default task, shared across all converter instances because the field is
        /// static.
        /// </summary>
        private static GamblersHoodTask _defaultModel;

        /// <summary>
        /// m_title and m_cancel both store StringLink, so only their key strings keep them apart in
        /// the JSON; a swapped key would exchange the two texts without a type error.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
    {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[]
        {
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_title",
                JsonName = "m_title",
                StorageType = "StringLink"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_cancel",
                JsonName = "m_cancel",
                StorageType = "StringLink"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "_node",
                JsonName = "_node",
                StorageType = "NodeCanvas.Framework.Node"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "_isActive",
                JsonName = "_isActive",
                StorageType = "bool"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "overrideAgent",
                JsonName = "overrideAgent",
                StorageType = "NodeCanvas.Framework.Task.TaskAgent"
            }
        }
    };
        fsAotVersionInfo fsIAotConverter.VersionInfo { 
            get { return _versionInfo; }
        }

        private static GamblersHoodTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new GamblersHoodTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(GamblersHoodTask model, Dictionary<string, fsData> serialized)  {
            var result = fsResult.Success;
            var _ = defaultModel;
    
            // Each line adds its fsResult into result, so the returned value reflects every member
            // written rather than only the last.
            result += SerializeMember(serialized, null, "m_title", model.m_title, _.m_title);
            result += SerializeMember(serialized, null, "m_cancel", model.m_cancel, _.m_cancel);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, _._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, _.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref GamblersHoodTask model) {
            fsResult result = fsResult.Success;
            // For each StringLink field the preloaded local is overwritten by the out call. The
            // field therefore takes whatever DeserializeMember assigns, not necessarily the value
            // the constructor gave it.
            StringLink member_m_title = model.m_title;
            result += DeserializeMember(data, null, "m_title", out member_m_title);
            model.m_title = member_m_title;
            StringLink member_m_cancel = model.m_cancel;
            result += DeserializeMember(data, null, "m_cancel", out member_m_cancel);
            model.m_cancel = member_m_cancel;
            NodeCanvas.Framework.Node member__node = model._node;
            result += DeserializeMember(data, null, "_node", out member__node);
            model._node = member__node;
            bool member__isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out member__isActive);
            model._isActive = member__isActive;
            NodeCanvas.Framework.Task.TaskAgent member_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out member_overrideAgent);
            model.overrideAgent = member_overrideAgent;

            return result;
        }

        /// <summary>
        /// Builds the task with its public constructor, ignoring the supplied data and type.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new GamblersHoodTask();
        }
    }
    
}
