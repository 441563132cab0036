/*
 * Serializes and deserializes a ShuffleList action. Its one task-specific field is a BBParameter
 * holding a System.Collections.IList, which sits alongside the common task fields _isActive,
 * overrideAgent and _node. DoSerialize and DoDeserialize use the same JSON keys, with _node
 * appearing only on the read side. CreateInstance and the cached default instance both rely on the
 * public constructor.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class NodeCanvas_Tasks_Actions_ShuffleList_DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.ShuffleList>, fsIAotConverter
    {
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// Four members. targetList is typed by the non-generic IList, so the stored parameter type
        /// names no element type.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.IList>" }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

        private static NodeCanvas.Tasks.Actions.ShuffleList _defaultModel;

        /// <summary>
        /// Null check, then create: the first caller pays for construction, and later callers get
        /// the cached object.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.ShuffleList defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new NodeCanvas.Tasks.Actions.ShuffleList();
                }

                return _defaultModel;
            }
        }

        /// <summary>
        /// Makes three SerializeMember calls. Each is given the model's value and the default's
        /// value for the same field, plus the same null and false arguments.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.ShuffleList model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;
            var reference_default_model_1 = defaultModel;
            result += SerializeMember(serialized, null, "targetList", model.targetList, reference_default_model_1.targetList, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, reference_default_model_1._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, reference_default_model_1.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Reads targetList, _node, _isActive and overrideAgent in that order. A failed read is
        /// folded into result rather than returned early, so the later members are still read.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.ShuffleList model)
        {
            fsResult result = fsResult.Success;
            // The BBParameter reference that DeserializeMember assigns to t1 replaces
            // model.targetList at the next step. The field is reassigned, not updated in place.
            NodeCanvas.Framework.BBParameter<System.Collections.IList> t1 = model.targetList;
            result += DeserializeMember(data, null, "targetList", out t1);
            model.targetList = t1;
            NodeCanvas.Framework.Node t3 = model._node;
            result += DeserializeMember(data, null, "_node", out t3);
            model._node = t3;
            bool t4 = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out t4);
            model._isActive = t4;
            NodeCanvas.Framework.Task.TaskAgent t5 = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out t5);
            model.overrideAgent = t5;
            return result;
        }

        /// <summary>
        /// Builds an empty ShuffleList without looking at data or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new NodeCanvas.Tasks.Actions.ShuffleList();
        }
    }
}
