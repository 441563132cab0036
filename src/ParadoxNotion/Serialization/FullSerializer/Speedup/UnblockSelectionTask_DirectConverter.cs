/*
 * Converts an UnblockSelectionTask to and from a dictionary of fsData entries, and the version
 * table lists four members. DoSerialize writes m_category, _isActive and overrideAgent, each
 * paired with the matching value from one cached default task. DoDeserialize reads m_category,
 * _node, _isActive and overrideAgent in table order. CreateInstance supplies the task that
 * DoDeserialize fills, and each method sums its per-member results into the fsResult it returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class UnblockSelectionTask_DirectConverter : fsDirectConverter<UnblockSelectionTask>, fsIAotConverter {
        private static UnblockSelectionTask _defaultModel;

        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() {
                    // m_category, of type SelectionCategory, comes first here and in both methods.
                    // It sits ahead of the three members that the other task converters also list.
                    MemberName = "m_category",
                    JsonName = "m_category",
                    StorageType = "SelectionCategory"
                },
                new fsAotVersionInfo.Member() {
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

        public UnblockSelectionTask_DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// Lazily creates the default task and keeps it in the static field, so all converter
        /// instances draw their default values from one object.
        /// </summary>
        private static UnblockSelectionTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new UnblockSelectionTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Three members are written. results collects each outcome, and the method keeps going
        /// after a failed member.
        /// </summary>
        protected override fsResult DoSerialize(UnblockSelectionTask model, Dictionary<string, fsData> serialized) {
            fsResult results = fsResult.Success;
            UnblockSelectionTask defaultModel = UnblockSelectionTask_DirectConverter.defaultModel;
            results += SerializeMember(serialized, null, "m_category", model.m_category, defaultModel.m_category);
            results += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            results += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return results;
        }

        /// <summary>
        /// Four keys are read. Each value passes through a local because a ref argument needs a
        /// variable, and each local is stored back on the model after its call regardless of the
        /// result.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref UnblockSelectionTask model) {
            fsResult results = fsResult.Success;
            // Starts as the model's current category, so if the call does not replace it the
            // category is left unchanged.
            SelectionCategory v1;
            v1 = model.m_category;
            results += DeserializeMember(data, null, "m_category", ref v1);
            model.m_category = v1;
            NodeCanvas.Framework.Node v2;
            v2 = model._node;
            results += DeserializeMember(data, null, "_node", ref v2);
            model._node = v2;
            System.Boolean v3;
            v3 = model._isActive;
            results += DeserializeMember(data, null, "_isActive", ref v3);
            model._isActive = v3;
            NodeCanvas.Framework.Task.TaskAgent v4;
            v4 = model.overrideAgent;
            results += DeserializeMember(data, null, "overrideAgent", ref v4);
            model.overrideAgent = v4;
            return results;
        }

        /// <summary>
        /// data and storageType are ignored; the result is a new UnblockSelectionTask every time.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new UnblockSelectionTask();
        }
    }
}
