/*
 * Converts KingsCrownTask to and from a dictionary of fsData keyed by member name, without
 * reflection. CreateInstance makes a blank task, and DoDeserialize reads eleven members into it,
 * first eight blackboard parameters and then three shared task members. DoSerialize writes ten of
 * those, each beside the matching member of one lazily created default instance. The version info
 * lists the members for the fsIAotConverter interface.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class KingsCrownTask_DirectConverter : fsDirectConverter<KingsCrownTask>, fsIAotConverter {
        private static KingsCrownTask _defaultModel;
        /// <summary>
        /// Eight parameter entries come in four ratio and max pairs for health, max health, food
        /// and gold, each ratio a float parameter and each max an int parameter, followed by _node,
        /// _isActive and overrideAgent.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "m_healthRatio", JsonName = "m_healthRatio", StorageType = "NodeCanvas.Framework.BBParameter<float>"}, new fsAotVersionInfo.Member() {MemberName = "m_healthMax", JsonName = "m_healthMax", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member() {MemberName = "m_maxHealthRatio", JsonName = "m_maxHealthRatio", StorageType = "NodeCanvas.Framework.BBParameter<float>"}, new fsAotVersionInfo.Member() {MemberName = "m_maxHealthMax", JsonName = "m_maxHealthMax", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member() {MemberName = "m_foodRatio", JsonName = "m_foodRatio", StorageType = "NodeCanvas.Framework.BBParameter<float>"}, new fsAotVersionInfo.Member() {MemberName = "m_foodMax", JsonName = "m_foodMax", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member() {MemberName = "m_goldRatio", JsonName = "m_goldRatio", StorageType = "NodeCanvas.Framework.BBParameter<float>"}, new fsAotVersionInfo.Member() {MemberName = "m_goldMax", JsonName = "m_goldMax", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}} };

        public KingsCrownTask_DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Creates the default KingsCrownTask on the first call and returns that same object on
        /// every later one.
        /// </summary>
        private static KingsCrownTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new KingsCrownTask();
                }

                return _defaultModel;
            }
        }

        /// <summary>
        /// Every member passes through SerializeMember with the default task's value beside it; all
        /// calls run and result combines their outcomes.
        /// </summary>
        protected override fsResult DoSerialize(KingsCrownTask model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = defaultModel; // ensure that the default model is created.

            // The four ratio and max pairs are written in the same order as in the version info.
            result += SerializeMember(serialized, null, "m_healthRatio", model.m_healthRatio, defaultInstance.m_healthRatio);
            result += SerializeMember(serialized, null, "m_healthMax", model.m_healthMax, defaultInstance.m_healthMax);
            result += SerializeMember(serialized, null, "m_maxHealthRatio", model.m_maxHealthRatio, defaultInstance.m_maxHealthRatio);
            result += SerializeMember(serialized, null, "m_maxHealthMax", model.m_maxHealthMax, defaultInstance.m_maxHealthMax);
            result += SerializeMember(serialized, null, "m_foodRatio", model.m_foodRatio, defaultInstance.m_foodRatio);
            result += SerializeMember(serialized, null, "m_foodMax", model.m_foodMax, defaultInstance.m_foodMax);
            result += SerializeMember(serialized, null, "m_goldRatio", model.m_goldRatio, defaultInstance.m_goldRatio);
            result += SerializeMember(serialized, null, "m_goldMax", model.m_goldMax, defaultInstance.m_goldMax);
            // After the eight parameters only _isActive and overrideAgent follow; _node is never
            // written here, though DoDeserialize reads it.
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);

            return result;
        }

        /// <summary>
        /// Members are read in version-info order, one ref call per member, and a failing read does
        /// not stop the ones after it.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref KingsCrownTask model) {
            var result = fsResult.Success;

            // The local starts as the model's current parameter object and is written back after
            // the call, so a member missing from the data keeps that object.
            var tmp_m_healthRatio = model.m_healthRatio;
            result += DeserializeMember(data, null, "m_healthRatio", ref tmp_m_healthRatio);
            model.m_healthRatio = tmp_m_healthRatio;

            var tmp_m_healthMax = model.m_healthMax;
            result += DeserializeMember(data, null, "m_healthMax", ref tmp_m_healthMax);
            model.m_healthMax = tmp_m_healthMax;

            var tmp_m_maxHealthRatio = model.m_maxHealthRatio;
            result += DeserializeMember(data, null, "m_maxHealthRatio", ref tmp_m_maxHealthRatio);
            model.m_maxHealthRatio = tmp_m_maxHealthRatio;

            var tmp_m_maxHealthMax = model.m_maxHealthMax;
            result += DeserializeMember(data, null, "m_maxHealthMax", ref tmp_m_maxHealthMax);
            model.m_maxHealthMax = tmp_m_maxHealthMax;

            var tmp_m_foodRatio = model.m_foodRatio;
            result += DeserializeMember(data, null, "m_foodRatio", ref tmp_m_foodRatio);
            model.m_foodRatio = tmp_m_foodRatio;

            var tmp_m_foodMax = model.m_foodMax;
            result += DeserializeMember(data, null, "m_foodMax", ref tmp_m_foodMax);
            model.m_foodMax = tmp_m_foodMax;

            var tmp_m_goldRatio = model.m_goldRatio;
            result += DeserializeMember(data, null, "m_goldRatio", ref tmp_m_goldRatio);
            model.m_goldRatio = tmp_m_goldRatio;

            var tmp_m_goldMax = model.m_goldMax;
            result += DeserializeMember(data, null, "m_goldMax", ref tmp_m_goldMax);
            model.m_goldMax = tmp_m_goldMax;

            // The data this reads comes from somewhere other than DoSerialize above, which emits
            // no _node key.
            var tmp__node = model._node;
            result += DeserializeMember(data, null, "_node", ref tmp__node);
            model._node = tmp__node;

            var tmp__isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref tmp__isActive);
            model._isActive = tmp__isActive;

            var tmp_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref tmp_overrideAgent);
            model.overrideAgent = tmp_overrideAgent;

            return result;
        }

        /// <summary>
        /// Returns a new parameterless KingsCrownTask every time; neither argument is used.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new KingsCrownTask();
        }
    }
}
