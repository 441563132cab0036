/*
 * Moves the fields of a FindSpiceByPrefabOnMapTask between the object and a dictionary of fsData
 * keyed by field name. CreateInstance builds the empty task and DoDeserialize fills it key by key.
 * DoSerialize writes it back out beside a lazily built default task that all calls share. Three
 * fields are blackboard parameters over SpiceLink or a list of SpiceLink; the other three are the
 * node, the active flag and the agent override.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {


    public class FindSpiceByPrefabOnMapTask_DirectConverter : fsDirectConverter<FindSpiceByPrefabOnMapTask>, fsIAotConverter {

        /// <summary>
        /// Shared default task, created on first use by defaultModel and never cleared by this
        /// class.
        /// </summary>
        private static FindSpiceByPrefabOnMapTask _defaultModel;

        /// <summary>
        /// m_target and m_spicePrefab share the storage type BBParameter&lt;SpiceLink&gt;, so only
        /// their key strings tell them apart. Swapping those two keys here or in either method
        /// would load one field's data into the other without any type error.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
    {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[]
        {
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_target",
                JsonName = "m_target",
                StorageType = "NodeCanvas.Framework.BBParameter<SpiceLink>"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_targetList",
                JsonName = "m_targetList",
                StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<SpiceLink>>"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_spicePrefab",
                JsonName = "m_spicePrefab",
                StorageType = "NodeCanvas.Framework.BBParameter<SpiceLink>"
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

        private static FindSpiceByPrefabOnMapTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new FindSpiceByPrefabOnMapTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(FindSpiceByPrefabOnMapTask model, Dictionary<string, fsData> serialized)  {
            var result = fsResult.Success;
            var _ = defaultModel;
    
            // Five keys are written in this order: m_target, m_targetList, m_spicePrefab,
            // _isActive, overrideAgent. _node is not among them, so JSON produced here holds no
            // _node entry for DoDeserialize to find.
            result += SerializeMember(serialized, null, "m_target", model.m_target, _.m_target);
            result += SerializeMember(serialized, null, "m_targetList", model.m_targetList, _.m_targetList);
            result += SerializeMember(serialized, null, "m_spicePrefab", model.m_spicePrefab, _.m_spicePrefab);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, _._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, _.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref FindSpiceByPrefabOnMapTask model) {
            fsResult result = fsResult.Success;
            // The copy, out call and write-back pattern repeats once per listed member, six in
            // all, including _node.
            NodeCanvas.Framework.BBParameter<SpiceLink> member_m_target = model.m_target;
            result += DeserializeMember(data, null, "m_target", out member_m_target);
            model.m_target = member_m_target;
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<SpiceLink>> member_m_targetList = model.m_targetList;
            result += DeserializeMember(data, null, "m_targetList", out member_m_targetList);
            model.m_targetList = member_m_targetList;
            NodeCanvas.Framework.BBParameter<SpiceLink> member_m_spicePrefab = model.m_spicePrefab;
            result += DeserializeMember(data, null, "m_spicePrefab", out member_m_spicePrefab);
            model.m_spicePrefab = member_m_spicePrefab;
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
        /// Returns a fresh task regardless of the fsData contents; any state has to come from
        /// DoDeserialize afterwards.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new FindSpiceByPrefabOnMapTask();
        }
    }
    
}
