/*
 * Serializes and deserializes GetCardsTask.ResultFilter through two explicit member calls,
 * Condition and Target. As in the task converters, serialization pairs each value with a lazily
 * created shared default filter, and deserialization assigns the read values back into an instance
 * made by CreateInstance.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class GetCardsTask_ResultFilter_DirectConverter : fsDirectConverter<global::GetCardsTask.ResultFilter>, fsIAotConverter {
        private static global::GetCardsTask.ResultFilter _defaultModel;
        /// <summary>
        /// Two members, with no _node, _isActive or overrideAgent entries, so both directions cover
        /// the same keys.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() { MemberName = "Condition", JsonName = "Condition", StorageType = "NodeCanvas.Framework.ConditionTask"},
                new fsAotVersionInfo.Member() { MemberName = "Target", JsonName = "Target", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"}
            }
        };
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
        private static global::GetCardsTask.ResultFilter defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new global::GetCardsTask.ResultFilter();
                }
                return _defaultModel;
            }
        }
        protected override fsResult DoSerialize(global::GetCardsTask.ResultFilter model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var defaultInstance = defaultModel;
            // Both results are folded together, so a failed Condition does not prevent Target from
            // being written.
            result += SerializeMember(serialized, null, "Condition", model.Condition, defaultInstance.Condition, false);
            result += SerializeMember(serialized, null, "Target", model.Target, defaultInstance.Target, false);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::GetCardsTask.ResultFilter model) {
            fsResult result = fsResult.Success;
            // The out argument always replaces the temporary, so Condition ends up with exactly
            // what DeserializeMember assigns.
            var tmp_Condition = model.Condition;
            result += DeserializeMember(data, null, "Condition", out tmp_Condition);
            model.Condition = tmp_Condition;
            var tmp_Target = model.Target;
            result += DeserializeMember(data, null, "Target", out tmp_Target);
            model.Target = tmp_Target;
            return result;
        }
        /// <summary>
        /// Returns a new filter from the public parameterless constructor regardless of the data or
        /// storage type given.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new global::GetCardsTask.ResultFilter();
        }
    }
}
