/*
 * Converts a GetAdventureMapSizesTask to and from a dictionary of fsData entries named after its
 * fields, covering nine members. Six fields belong to the task, all held as blackboard parameters:
 * a list of MapLayoutSetLink, three lists of CardLink, an int limit and a list of int.
 * CreateInstance makes the empty task, and DoDeserialize fills all nine members in _versionInfo
 * order. DoSerialize writes eight of them, omitting _node, each paired with the same field of a
 * shared default task.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {


    public class GetAdventureMapSizesTask_DirectConverter : fsDirectConverter<GetAdventureMapSizesTask>, fsIAotConverter {

        /// <summary>
        /// Static cache for the default task, filled once by defaultModel.
        /// </summary>
        private static GetAdventureMapSizesTask _defaultModel;

        /// <summary>
        /// m_dmCards, m_optionalDmCards and m_fillerCards all store
        /// BBParameter&lt;List&lt;CardLink&gt;&gt;, so only their key strings separate them. A key
        /// mix-up in any of the three places that list them (this table, DoSerialize,
        /// DoDeserialize) would move card lists between fields without any type error.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
    {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[]
        {
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_source",
                JsonName = "m_source",
                StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSetLink>>"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_dmCards",
                JsonName = "m_dmCards",
                StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_optionalDmCards",
                JsonName = "m_optionalDmCards",
                StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_optionalDmCardLimit",
                JsonName = "m_optionalDmCardLimit",
                StorageType = "NodeCanvas.Framework.BBParameter<int>"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_fillerCards",
                JsonName = "m_fillerCards",
                StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_target",
                JsonName = "m_target",
                StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<int>>"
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
        /// Returns the cached default task, creating it with the public constructor the first time.
        /// </summary>
        private static GetAdventureMapSizesTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new GetAdventureMapSizesTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(GetAdventureMapSizesTask model, Dictionary<string, fsData> serialized)  {
            var result = fsResult.Success;
            var _ = defaultModel;
    
            // There are eight SerializeMember calls in all, one for each entry of _versionInfo
            // except _node, and result collects the outcome of every call.
            result += SerializeMember(serialized, null, "m_source", model.m_source, _.m_source);
            result += SerializeMember(serialized, null, "m_dmCards", model.m_dmCards, _.m_dmCards);
            result += SerializeMember(serialized, null, "m_optionalDmCards", model.m_optionalDmCards, _.m_optionalDmCards);
            result += SerializeMember(serialized, null, "m_optionalDmCardLimit", model.m_optionalDmCardLimit, _.m_optionalDmCardLimit);
            result += SerializeMember(serialized, null, "m_fillerCards", model.m_fillerCards, _.m_fillerCards);
            result += SerializeMember(serialized, null, "m_target", model.m_target, _.m_target);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, _._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, _.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref GetAdventureMapSizesTask model) {
            fsResult result = fsResult.Success;
            // Reads follow the _versionInfo order from m_source through overrideAgent, with a
            // copy, an out call and a write-back per member. Because the parameter is out, the
            // copy is not passed into DeserializeMember, and each field ends up with the value
            // that call assigned.
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSetLink>> member_m_source = model.m_source;
            result += DeserializeMember(data, null, "m_source", out member_m_source);
            model.m_source = member_m_source;
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> member_m_dmCards = model.m_dmCards;
            result += DeserializeMember(data, null, "m_dmCards", out member_m_dmCards);
            model.m_dmCards = member_m_dmCards;
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> member_m_optionalDmCards = model.m_optionalDmCards;
            result += DeserializeMember(data, null, "m_optionalDmCards", out member_m_optionalDmCards);
            model.m_optionalDmCards = member_m_optionalDmCards;
            // m_optionalDmCardLimit is a BBParameter<int>, unlike the list-typed parameters around
            // it, so its local and its DeserializeMember call use that single int parameter type.
            NodeCanvas.Framework.BBParameter<int> member_m_optionalDmCardLimit = model.m_optionalDmCardLimit;
            result += DeserializeMember(data, null, "m_optionalDmCardLimit", out member_m_optionalDmCardLimit);
            model.m_optionalDmCardLimit = member_m_optionalDmCardLimit;
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> member_m_fillerCards = model.m_fillerCards;
            result += DeserializeMember(data, null, "m_fillerCards", out member_m_fillerCards);
            model.m_fillerCards = member_m_fillerCards;
            // The key m_target also appears in the FindSpiceByPrefabOnMapTask and FloatToIntTask
            // converters with other storage types. Each converter reads only its own dictionary,
            // so here the same key name carries a List<int> parameter.
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<int>> member_m_target = model.m_target;
            result += DeserializeMember(data, null, "m_target", out member_m_target);
            model.m_target = member_m_target;
            NodeCanvas.Framework.Node member__node = model._node;
            result += DeserializeMember(data, null, "_node", out member__node);
            model._node = member__node;
            bool member__isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out member__isActive);
            model._isActive = member__isActive;
            NodeCanvas.Framework.Task.TaskAgent member_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out member_overrideAgent);
            model.overrideAgent = member_overrideAgent;

            // Returns the merged outcome of all nine reads rather than stopping at the first
            // problem.
            return result;
        }

        /// <summary>
        /// Data and storageType are ignored; the empty task from the public constructor is what
        /// DoDeserialize receives by ref.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new GetAdventureMapSizesTask();
        }
    }
    
}
