/*
 * Converts an UnsubscribeChallengeListenerTask to and from a dictionary of fsData entries keyed by
 * member name. The writer covers _isActive and overrideAgent, passing each with the matching value
 * of a lazily created default task. The reader covers _node, _isActive and overrideAgent,
 * following the order of the version table. Each call folds all its member results into one
 * fsResult, and CreateInstance supplies the object that the reader fills.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class UnsubscribeChallengeListenerTask_DirectConverter : fsDirectConverter<UnsubscribeChallengeListenerTask>, fsIAotConverter {
        private static UnsubscribeChallengeListenerTask _defaultModel;

        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() {
                    // These three entries name the members read in DoDeserialize, and each uses
                    // the field name as its JSON key.
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                },
            }
        };

        public UnsubscribeChallengeListenerTask_DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// Returns the single default task kept in the static field, creating it on the first read.
        /// </summary>
        private static UnsubscribeChallengeListenerTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new UnsubscribeChallengeListenerTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// defaultModel is read once into a local. Each SerializeMember call then takes a live
        /// value and a default value for the same member.
        /// </summary>
        protected override fsResult DoSerialize(UnsubscribeChallengeListenerTask model, Dictionary<string, fsData> serialized) {
            fsResult results = fsResult.Success;
            UnsubscribeChallengeListenerTask defaultModel = UnsubscribeChallengeListenerTask_DirectConverter.defaultModel;
            results += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            results += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return results;
        }

        /// <summary>
        /// Each local begins as the model's current value, because a ref argument must be assigned
        /// first. It is written back after its call whether or not that call succeeded.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref UnsubscribeChallengeListenerTask model) {
            fsResult results = fsResult.Success;
            NodeCanvas.Framework.Node v1;
            v1 = model._node;
            results += DeserializeMember(data, null, "_node", ref v1);
            model._node = v1;
            System.Boolean v2;
            v2 = model._isActive;
            results += DeserializeMember(data, null, "_isActive", ref v2);
            model._isActive = v2;
            NodeCanvas.Framework.Task.TaskAgent v3;
            v3 = model.overrideAgent;
            results += DeserializeMember(data, null, "overrideAgent", ref v3);
            model.overrideAgent = v3;
            return results;
        }

        /// <summary>
        /// Creates a new task regardless of data and storageType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new UnsubscribeChallengeListenerTask();
        }
    }
}
