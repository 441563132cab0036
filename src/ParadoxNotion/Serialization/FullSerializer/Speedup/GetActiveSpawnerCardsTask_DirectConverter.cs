/*
 * Serializes a GetActiveSpawnerCardsTask through direct field access. Its own fields are
 * m_bbCards, a blackboard parameter holding a list of CardLink, and m_team, one holding a
 * TeamType; the node, the active flag and the agent override make up the rest. DoSerialize writes
 * four of those into the output dictionary next to a shared default task. DoDeserialize reads all
 * five back into the object CreateInstance returned. The member table in _versionInfo is what the
 * fsIAotConverter interface exposes.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {


    public class GetActiveSpawnerCardsTask_DirectConverter : fsDirectConverter<GetActiveSpawnerCardsTask>, fsIAotConverter {

        private static GetActiveSpawnerCardsTask _defaultModel;

        /// <summary>
        /// StorageType values are plain strings, so nothing checks them against the field types at
        /// compile time; a change to m_team's or m_bbCards' parameter type needs a matching edit
        /// here.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
    {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[]
        {
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_bbCards",
                JsonName = "m_bbCards",
                StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_team",
                JsonName = "m_team",
                StorageType = "NodeCanvas.Framework.BBParameter<TeamType>"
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

        /// <summary>
        /// The first read constructs the default task; every later read returns that same object
        /// unchanged.
        /// </summary>
        private static GetActiveSpawnerCardsTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new GetActiveSpawnerCardsTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(GetActiveSpawnerCardsTask model, Dictionary<string, fsData> serialized)  {
            var result = fsResult.Success;
            var _ = defaultModel;
    
            // Only fields named in one of these calls reach the output; _node is read back in
            // DoDeserialize but never written here.
            result += SerializeMember(serialized, null, "m_bbCards", model.m_bbCards, _.m_bbCards);
            result += SerializeMember(serialized, null, "m_team", model.m_team, _.m_team);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, _._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, _.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref GetActiveSpawnerCardsTask model) {
            fsResult result = fsResult.Success;
            // All five reads run even if an earlier one reported a problem, because nothing checks
            // result between them.
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> member_m_bbCards = model.m_bbCards;
            result += DeserializeMember(data, null, "m_bbCards", out member_m_bbCards);
            model.m_bbCards = member_m_bbCards;
            NodeCanvas.Framework.BBParameter<TeamType> member_m_team = model.m_team;
            result += DeserializeMember(data, null, "m_team", out member_m_team);
            model.m_team = member_m_team;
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
        /// Returns an empty task for DoDeserialize to populate; data and storageType are not
        /// consulted.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new GetActiveSpawnerCardsTask();
        }
    }
    
}
