/*
 * Converts the target condition type to and from named JSON members, covering only the four
 * members that every converter here also handles. DoSerialize writes _invert, _isActive and
 * overrideAgent, each alongside the value on a cached default instance. DoDeserialize reads those
 * three and _node, and CreateInstance always builds a new object.
 */
using System;
using System.Collections.Generic;
using Debug=UnityEngine.Debug;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Auto-generated Direct Converter for type ConditionTaskColbjorn
    /// </summary>
    public class ConditionTaskColbjorn_DirectConverter : fsDirectConverter<global::ConditionTaskColbjorn>, fsIAotConverter {
        /// <summary>
        /// Reachable only through an fsIAotConverter reference, because it is an explicit interface
        /// implementation.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;

        /// <summary>
        /// Four entries, each with JsonName equal to MemberName; no member beyond these four
        /// appears in either method.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,

            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };

        private static global::ConditionTaskColbjorn _defaultModel;
        private static global::ConditionTaskColbjorn defaultModel {
            get {
                // The default instance is created on the first call and then reused by every later
                // serialization.
                if (_defaultModel == null) {
                    _defaultModel = new global::ConditionTaskColbjorn();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Three members are written. Results merge through += and no call returns early, so every
        /// member is attempted.
        /// </summary>
        protected override fsResult DoSerialize(global::ConditionTaskColbjorn model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultValue = defaultModel;

            result += SerializeMember(serialized, null, "_invert", model._invert, defaultValue._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultValue._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultValue.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ConditionTaskColbjorn model) {
            var result = fsResult.Success;

            {
                // A local carries the current field value into DeserializeMember and the result
                // back out, since a property cannot be passed by ref.
                var t = model._invert;
                result += DeserializeMember(data, null, "_invert", ref t);
                model._invert = t;
            }
            {
                // Unlike the other three members, _node is only read here and never written by
                // DoSerialize.
                var t = model._node;
                result += DeserializeMember(data, null, "_node", ref t);
                model._node = t;
            }
            {
                var t = model._isActive;
                result += DeserializeMember(data, null, "_isActive", ref t);
                model._isActive = t;
            }
            {
                var t = model.overrideAgent;
                result += DeserializeMember(data, null, "overrideAgent", ref t);
                model.overrideAgent = t;
            }

            return result;
        }

        /// <summary>
        /// Ignores its arguments and returns a new instance from the parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new global::ConditionTaskColbjorn();
        }
    }
}

#pragma warning restore 1591
