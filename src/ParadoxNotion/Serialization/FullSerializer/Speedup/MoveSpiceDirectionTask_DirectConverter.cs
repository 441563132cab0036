/*
 * Serializes and deserializes MoveSpiceDirectionTask by hand, mapping each member to a key of the
 * same name in a dictionary of fsData. DoSerialize writes nine members, skipping _node, and passes
 * each alongside the corresponding value of one static default task built on first use.
 * DoDeserialize reads all ten listed keys, each through a local seeded from the model.
 * CreateInstance makes the bare task, and _versionInfo records the member list for
 * fsIAotConverter. The member list matches MoveSpiceSlotTask's except for the first entry,
 * m_direction.
 */
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class MoveSpiceDirectionTask_DirectConverter : fsDirectConverter<MoveSpiceDirectionTask>, fsIAotConverter
    {
        /// <summary>
        /// Ten entries. m_direction is a BBParameter wrapping UnityEngine.Vector2, and
        /// m_setRotation is the only plain bool among the task-specific members. The rotation,
        /// flags and both lists are BBParameter wrappers. The last three entries repeat across this
        /// group of converters.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "m_direction", JsonName = "m_direction", StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>" }, new fsAotVersionInfo.Member() { MemberName = "m_setRotation", JsonName = "m_setRotation", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "m_rotation", JsonName = "m_rotation", StorageType = "NodeCanvas.Framework.BBParameter<Spice.Direction>" }, new fsAotVersionInfo.Member() { MemberName = "m_useHeadingAsRotation", JsonName = "m_useHeadingAsRotation", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member() { MemberName = "m_blockingCards", JsonName = "m_blockingCards", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" }, new fsAotVersionInfo.Member() { MemberName = "m_undesirablePositions", JsonName = "m_undesirablePositions", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>" }, new fsAotVersionInfo.Member() { MemberName = "m_destroyOnFail", JsonName = "m_destroyOnFail", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

        /// <summary>
        /// Explicit fsIAotConverter member that returns the per-instance table built above.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get
            {
                return this._versionInfo;
            }
        }

        private static MoveSpiceDirectionTask _defaultModel;
        /// <summary>
        /// Shared lazily created default. The first read constructs it, and every later read from
        /// any converter of this class returns that same object.
        /// </summary>
        private static MoveSpiceDirectionTask defaultModel
        {
            get
            {
                if (_defaultModel == null) {
                    _defaultModel = new MoveSpiceDirectionTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(MoveSpiceDirectionTask model, Dictionary<string, fsData> serialized)
        {
            fsResult _result = fsResult.Success;
            // One cached default instance is used for all nine SerializeMember calls in this
            // method.
            MoveSpiceDirectionTask defaultInstance = MoveSpiceDirectionTask_DirectConverter.defaultModel;
            // Each call passes the key, the model's value and the default's value for that member,
            // with null and false in the same positions every time.
            _result += this.SerializeMember(serialized, null, "m_direction", model.m_direction, defaultInstance.m_direction, false);
            // m_setRotation is written as a plain bool, while m_rotation and
            // m_useHeadingAsRotation go through BBParameter wrappers.
            _result += this.SerializeMember(serialized, null, "m_setRotation", model.m_setRotation, defaultInstance.m_setRotation, false);
            _result += this.SerializeMember(serialized, null, "m_rotation", model.m_rotation, defaultInstance.m_rotation, false);
            _result += this.SerializeMember(serialized, null, "m_useHeadingAsRotation", model.m_useHeadingAsRotation, defaultInstance.m_useHeadingAsRotation, false);
            // The two list members are written as whole BBParameter values: one wraps
            // List<CardLink> and the other List<Vector2>.
            _result += this.SerializeMember(serialized, null, "m_blockingCards", model.m_blockingCards, defaultInstance.m_blockingCards, false);
            _result += this.SerializeMember(serialized, null, "m_undesirablePositions", model.m_undesirablePositions, defaultInstance.m_undesirablePositions, false);
            _result += this.SerializeMember(serialized, null, "m_destroyOnFail", model.m_destroyOnFail, defaultInstance.m_destroyOnFail, false);
            _result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            _result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            // The fsResult values are combined with +=, and no call exits early, so all nine
            // members are attempted even when one fails.
            return _result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref MoveSpiceDirectionTask model)
        {
            fsResult _result = fsResult.Success;
            // The local copy is seeded with the model's current m_direction and assigned back
            // after the read. A member the read does not set keeps its prior value.
            NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> t_direction = model.m_direction;
            _result += this.DeserializeMember(data, null, "m_direction", ref t_direction);
            model.m_direction = t_direction;
            // Plain bool read through the same local pattern. If the call does not assign the
            // local, the model keeps its earlier m_setRotation.
            bool t_setRotation = model.m_setRotation;
            _result += this.DeserializeMember(data, null, "m_setRotation", ref t_setRotation);
            model.m_setRotation = t_setRotation;
            NodeCanvas.Framework.BBParameter<Spice.Direction> t_rotation = model.m_rotation;
            _result += this.DeserializeMember(data, null, "m_rotation", ref t_rotation);
            model.m_rotation = t_rotation;
            NodeCanvas.Framework.BBParameter<bool> t_useHeadingAsRotation = model.m_useHeadingAsRotation;
            _result += this.DeserializeMember(data, null, "m_useHeadingAsRotation", ref t_useHeadingAsRotation);
            model.m_useHeadingAsRotation = t_useHeadingAsRotation;
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> t_blockingCards = model.m_blockingCards;
            _result += this.DeserializeMember(data, null, "m_blockingCards", ref t_blockingCards);
            model.m_blockingCards = t_blockingCards;
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>> t_undesirablePositions = model.m_undesirablePositions;
            _result += this.DeserializeMember(data, null, "m_undesirablePositions", ref t_undesirablePositions);
            model.m_undesirablePositions = t_undesirablePositions;
            NodeCanvas.Framework.BBParameter<bool> t_destroyOnFail = model.m_destroyOnFail;
            _result += this.DeserializeMember(data, null, "m_destroyOnFail", ref t_destroyOnFail);
            model.m_destroyOnFail = t_destroyOnFail;
            // _node is read here though DoSerialize never writes it.
            NodeCanvas.Framework.Node t_node = model._node;
            _result += this.DeserializeMember(data, null, "_node", ref t_node);
            model._node = t_node;
            bool t_isActive = model._isActive;
            _result += this.DeserializeMember(data, null, "_isActive", ref t_isActive);
            model._isActive = t_isActive;
            NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
            _result += this.DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            // The combined result of all ten member reads.
            return _result;
        }

        /// <summary>
        /// Returns a new MoveSpiceDirectionTask through the parameterless constructor, ignoring the
        /// fsData and the requested storage type.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new MoveSpiceDirectionTask();
        }
        
    }
}
