/*
 * Turns an ActionNode into a dictionary of fsData and back, handling twelve members by hand: the
 * action task, the list of condition tasks, three index values, a checked flag and six more fields
 * such as position, name and collapsed state. DoSerialize and DoDeserialize visit the same twelve
 * keys in the same order, so the two stay symmetric. CreateInstance produces the bare node that
 * DoDeserialize fills in place. A lazily created static default node is passed to each
 * SerializeMember call beside the live value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using ParadoxNotion.Serialization.FullSerializer.Speedup;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class ActionNode_DirectConverter : fsDirectConverter<ActionNode>, fsIAotConverter
    {
        /// <summary>
        /// One default node shared by every converter instance. It stays null until defaultModel is
        /// first read.
        /// </summary>
        private static ActionNode _defaultModel;
        /// <summary>
        /// Each entry pairs a field name with an identical JSON key and gives its storage type as
        /// text. These strings, the keys used in DoSerialize and DoDeserialize, and ActionNode's
        /// fields must all agree.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member { MemberName = "m_action", JsonName = "m_action", StorageType = "NodeCanvas.Framework.ActionTask" },
                new fsAotVersionInfo.Member { MemberName = "m_conditions", JsonName = "m_conditions", StorageType = "System.Collections.Generic.List<NodeCanvas.Framework.ConditionTask>" },
                new fsAotVersionInfo.Member { MemberName = "m_index", JsonName = "m_index", StorageType = "NodeCanvas.Framework.BBParameter<int>" },
                new fsAotVersionInfo.Member { MemberName = "m_minIndex", JsonName = "m_minIndex", StorageType = "int" },
                new fsAotVersionInfo.Member { MemberName = "m_maxIndex", JsonName = "m_maxIndex", StorageType = "int" },
                new fsAotVersionInfo.Member { MemberName = "isChecked", JsonName = "isChecked", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "_position", JsonName = "_position", StorageType = "UnityEngine.Vector2" },
                new fsAotVersionInfo.Member { MemberName = "_name", JsonName = "_name", StorageType = "string" },
                new fsAotVersionInfo.Member { MemberName = "_tag", JsonName = "_tag", StorageType = "string" },
                new fsAotVersionInfo.Member { MemberName = "_comment", JsonName = "_comment", StorageType = "string" },
                new fsAotVersionInfo.Member { MemberName = "_isBreakpoint", JsonName = "_isBreakpoint", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "_collapsed", JsonName = "_collapsed", StorageType = "bool" }
            }
        };
        /// <summary>
        /// Implemented explicitly, so VersionInfo can only be reached through an fsIAotConverter
        /// reference, not through the converter class itself.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }
        private static ActionNode defaultModel
        {
            get
            {
                // Constructs ActionNode once, on first access. Any work its constructor does
                // happens here and is not repeated.
                if (_defaultModel == null) { _defaultModel = new ActionNode(); }
                return _defaultModel;
            }
        }
        protected override fsResult DoSerialize(ActionNode model, Dictionary<string, fsData> serialized)
        {
            // Starts as success, and each += merges one member's outcome. Since no line returns
            // early, every member is attempted even after one fails.
            fsResult result = fsResult.Success;
            var defaultModel = ActionNode_DirectConverter.defaultModel;
            // m_action is typed ActionTask, so it may hold any task subclass, such as
            // AddAchievementCountTask. m_conditions on the next line holds a list of
            // ConditionTask.
            result += SerializeMember(serialized, null, "m_action", model.m_action, defaultModel.m_action);
            result += SerializeMember(serialized, null, "m_conditions", model.m_conditions, defaultModel.m_conditions);
            // m_index is a BBParameter, which NodeCanvas can bind to a blackboard variable, while
            // the two bounds after it are plain ints.
            result += SerializeMember(serialized, null, "m_index", model.m_index, defaultModel.m_index);
            result += SerializeMember(serialized, null, "m_minIndex", model.m_minIndex, defaultModel.m_minIndex);
            result += SerializeMember(serialized, null, "m_maxIndex", model.m_maxIndex, defaultModel.m_maxIndex);
            result += SerializeMember(serialized, null, "isChecked", model.isChecked, defaultModel.isChecked);
            // The remaining six members are a Vector2 position, three strings and two flags,
            // written the same way as those above.
            result += SerializeMember(serialized, null, "_position", model._position, defaultModel._position);
            result += SerializeMember(serialized, null, "_name", model._name, defaultModel._name);
            result += SerializeMember(serialized, null, "_tag", model._tag, defaultModel._tag);
            result += SerializeMember(serialized, null, "_comment", model._comment, defaultModel._comment);
            result += SerializeMember(serialized, null, "_isBreakpoint", model._isBreakpoint, defaultModel._isBreakpoint);
            result += SerializeMember(serialized, null, "_collapsed", model._collapsed, defaultModel._collapsed);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ActionNode model)
        {
            fsResult result = fsResult.Success;
            // Reading through a local lets each member, field or property alike, be passed by ref.
            // The local holds the node's current value first, and whatever DeserializeMember
            // leaves there is copied back.
            var tempm_action = model.m_action;
            result += DeserializeMember(data, null, "m_action", ref tempm_action);
            model.m_action = tempm_action;
            // The node ends up holding whichever list reference the call leaves in the local.
            var tempm_conditions = model.m_conditions;
            result += DeserializeMember(data, null, "m_conditions", ref tempm_conditions);
            model.m_conditions = tempm_conditions;
            var tempm_index = model.m_index;
            result += DeserializeMember(data, null, "m_index", ref tempm_index);
            model.m_index = tempm_index;
            var tempm_minIndex = model.m_minIndex;
            result += DeserializeMember(data, null, "m_minIndex", ref tempm_minIndex);
            model.m_minIndex = tempm_minIndex;
            var tempm_maxIndex = model.m_maxIndex;
            result += DeserializeMember(data, null, "m_maxIndex", ref tempm_maxIndex);
            model.m_maxIndex = tempm_maxIndex;
            var tempisChecked = model.isChecked;
            result += DeserializeMember(data, null, "isChecked", ref tempisChecked);
            model.isChecked = tempisChecked;
            // Vector2 is a struct, so the local is a copy, and the node's position changes only
            // when it is assigned back two lines down.
            var temp_position = model._position;
            result += DeserializeMember(data, null, "_position", ref temp_position);
            model._position = temp_position;
            var temp_name = model._name;
            result += DeserializeMember(data, null, "_name", ref temp_name);
            model._name = temp_name;
            var temp_tag = model._tag;
            result += DeserializeMember(data, null, "_tag", ref temp_tag);
            model._tag = temp_tag;
            var temp_comment = model._comment;
            result += DeserializeMember(data, null, "_comment", ref temp_comment);
            model._comment = temp_comment;
            var temp_isBreakpoint = model._isBreakpoint;
            result += DeserializeMember(data, null, "_isBreakpoint", ref temp_isBreakpoint);
            model._isBreakpoint = temp_isBreakpoint;
            var temp_collapsed = model._collapsed;
            result += DeserializeMember(data, null, "_collapsed", ref temp_collapsed);
            model._collapsed = temp_collapsed;
            return result;
        }
        public override object CreateInstance(fsData data, Type storageType)
        {
            // Ignores data and storageType; the plain constructor gives the empty node that
            // DoDeserialize then overwrites member by member.
            return new ActionNode();
        }
    }
}
