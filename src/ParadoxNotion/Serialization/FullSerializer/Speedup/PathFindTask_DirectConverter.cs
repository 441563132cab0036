/*
 * Converts PathFindTask objects to and from a dictionary of named JSON fields, one member at a
 * time, with no reflection. The version info lists seven members. DoSerialize writes six of them,
 * passing each live value together with the matching value from a shared default instance.
 * DoDeserialize reads all seven back into the model. CreateInstance supplies the empty object the
 * framework fills. Every step adds its fsResult to one running total, so a problem with one member
 * does not stop the others from being processed.
 */
using System;
using ParadoxNotion.Serialization.FullSerializer;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer.Speedup;
using UnityEngine;


namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class PathFindTask_DirectConverter : fsDirectConverter<PathFindTask> , fsIAotConverter{
        /// <summary>
        /// Holds the default PathFindTask whose field values are passed to SerializeMember
        /// alongside the live values. Because it is static, a single instance serves every
        /// PathFindTask converter.
        /// </summary>
        private static PathFindTask _defaultModel;
        /// <summary>
        /// Describes the members for ahead-of-time use. Each entry pairs a member name with its
        /// JSON key (the two are identical here) and gives the storage type as a string.
        /// IsConstructorPublic agrees with CreateInstance calling the public parameterless
        /// constructor.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "m_bbTargetSlot", JsonName = "m_bbTargetSlot", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>" }, new fsAotVersionInfo.Member() { MemberName = "m_bbTargetCard", JsonName = "m_bbTargetCard", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>" }, new fsAotVersionInfo.Member() { MemberName = "m_result", JsonName = "m_result", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member() { MemberName = "m_path", JsonName = "m_path", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSlot>>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo => this._versionInfo;
        private static PathFindTask defaultModel
        {
            get
            {
                // Built only on first access; every later call gets the same object. Changing its
                // fields would change the defaults used by all later serializations.
                if (_defaultModel == null)
                    _defaultModel = new PathFindTask();
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(PathFindTask model, Dictionary<string, fsData> serialized)
        {
            fsResult success = fsResult.Success;
            // Despite the name, this is the shared default object itself, not a copy.
            PathFindTask defaultClone = defaultModel;

            // Each call gets the JSON key, the model's value and the default's value. The null
            // argument is the same for every member.
            success += SerializeMember<BBParameter<MapLayoutSlot>>(serialized, null, "m_bbTargetSlot", model.m_bbTargetSlot, defaultClone.m_bbTargetSlot);
            success += SerializeMember<BBParameter<CardLink>>(serialized, null, "m_bbTargetCard", model.m_bbTargetCard, defaultClone.m_bbTargetCard);
            success += SerializeMember<BBParameter<bool>>(serialized, null, "m_result", model.m_result, defaultClone.m_result);
            success += SerializeMember<BBParameter<List<MapLayoutSlot>>>(serialized, null, "m_path", model.m_path, defaultClone.m_path);
            // These two members come from the task base type and are handled in every task
            // converter here. No "_node" key is written, although DoDeserialize reads one.
            success += SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultClone._isActive);
            success += SerializeMember<Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultClone.overrideAgent);

            // Adding fsResults merges them: the total succeeds only if every member's step did,
            // and any messages are carried along.
            return success;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PathFindTask model)
        {
            var success = fsResult.Success;

            // The value is copied to a local, passed by ref, then assigned back. This works
            // whether the member is a field or a property, since C# cannot pass a property by ref.
            // The local starts as the current value, so if DeserializeMember leaves it untouched,
            // the old value is written back unchanged.
            BBParameter<MapLayoutSlot> _bf_m_bbTargetSlot = model.m_bbTargetSlot;
            success += DeserializeMember<BBParameter<MapLayoutSlot>>(data, null, "m_bbTargetSlot", ref _bf_m_bbTargetSlot);
            model.m_bbTargetSlot = _bf_m_bbTargetSlot;

            BBParameter<CardLink> _bf_m_bbTargetCard = model.m_bbTargetCard;
            success += DeserializeMember<BBParameter<CardLink>>(data, null, "m_bbTargetCard", ref _bf_m_bbTargetCard);
            model.m_bbTargetCard = _bf_m_bbTargetCard;

            BBParameter<bool> _bf_m_result = model.m_result;
            success += DeserializeMember<BBParameter<bool>>(data, null, "m_result", ref _bf_m_result);
            model.m_result = _bf_m_result;

            BBParameter<List<MapLayoutSlot>> _bf_m_path = model.m_path;
            success += DeserializeMember<BBParameter<List<MapLayoutSlot>>>(data, null, "m_path", ref _bf_m_path);
            model.m_path = _bf_m_path;

            // "_node" is read here even though DoSerialize never writes it. With data produced by
            // this converter, the model keeps its value unless DeserializeMember changes the
            // local.
            Node _bf__node = model._node;
            success += DeserializeMember<Node>(data, null, "_node", ref _bf__node);
            model._node = _bf__node;

            bool _bf__isActive = model._isActive;
            success += DeserializeMember<bool>(data, null, "_isActive", ref _bf__isActive);
            model._isActive = _bf__isActive;

            Task.TaskAgent _bf_overrideAgent = model.overrideAgent;
            success += DeserializeMember<Task.TaskAgent>(data, null, "overrideAgent", ref _bf_overrideAgent);
            model.overrideAgent = _bf_overrideAgent;

            return success;
        }

        /// <summary>
        /// Ignores both the JSON data and the requested storage type and returns a fresh
        /// PathFindTask; DoDeserialize then sets its fields.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new PathFindTask();
        }
    }
}
