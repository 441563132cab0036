/*
 * Converts a DebugBreakpointTask to and from a JSON object: a plain string m_text plus _node,
 * _isActive and overrideAgent. DoSerialize writes three keys, leaving out _node, and DoDeserialize
 * reads all four back into the instance that CreateInstance creates.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Handles DebugBreakpointTask alone and publishes its four-member table through
    /// fsIAotConverter.
    /// </summary>
    public class DebugBreakpointTask_DirectConverter : fsDirectConverter<DebugBreakpointTask>, fsIAotConverter {
        fsAotVersionInfo
        _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member(){ MemberName = "m_text", JsonName = "m_text",StorageType = "string"},
                new fsAotVersionInfo.Member(){ MemberName = "_node", JsonName = "_node",StorageType = "NodeCanvas.Framework.Node"},
                new fsAotVersionInfo.Member(){ MemberName = "_isActive", JsonName = "_isActive",StorageType = "bool"},
                new fsAotVersionInfo.Member(){ MemberName = "overrideAgent", JsonName = "overrideAgent",StorageType = "NodeCanvas.Framework.Task.TaskAgent"},
            }
        };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        static DebugBreakpointTask _defaultModel;

        /// <summary>
        /// One default instance is built on first use and shared; DoSerialize uses its fields only
        /// as reference values.
        /// </summary>
        static DebugBreakpointTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new DebugBreakpointTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Sums the results for m_text, _isActive and overrideAgent; a failing member does not stop
        /// the rest.
        /// </summary>
        protected override fsResult DoSerialize(DebugBreakpointTask model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            DebugBreakpointTask defaultModel = DebugBreakpointTask_DirectConverter.defaultModel;
            result += this.SerializeMember(serialized, null, "m_text", model.m_text, defaultModel.m_text);
            result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return result;
        }

        /// <summary>
        /// Each member is copied to a local, updated by ref from its key and copied back, so
        /// existing values survive unless DeserializeMember replaces them.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref DebugBreakpointTask model) {
            fsResult result = fsResult.Success;
            var t_m_text = model.m_text;
            result += this.DeserializeMember(data, null, "m_text", ref t_m_text);
            model.m_text = t_m_text;
            // _node is read although DoSerialize never writes it.
            var t__node = model._node;
            result += this.DeserializeMember(data, null, "_node", ref t__node);
            model._node = t__node;
            var t__isActive = model._isActive;
            result += this.DeserializeMember(data, null, "_isActive", ref t__isActive);
            model._isActive = t__isActive;
            var t_overrideAgent = model.overrideAgent;
            result += this.DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            return result;
        }

        /// <summary>
        /// Always a fresh DebugBreakpointTask; the incoming data plays no part in construction.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new DebugBreakpointTask();
        }
    }
}
