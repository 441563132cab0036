/*
 * Converts a SetGoldFloatTask to and from string-keyed fsData entries, listing each member in
 * code. On output it writes eight members, passing each one the matching value from a cached
 * default task. On input it reads nine members into an instance made by CreateInstance, moving
 * each through a local copy. The version info field names those nine members with their storage
 * types, and every member step contributes to one returned fsResult.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Bound to SetGoldFloatTask through the generic base, so member access below is typed and
    /// needs no casts.
    /// </summary>
    public class SetGoldFloatTask_DirectConverter : fsDirectConverter<SetGoldFloatTask>, fsIAotConverter
    {
        /// <summary>
        /// Empty; this converter has no per-instance setup.
        /// </summary>
        public SetGoldFloatTask_DirectConverter()
        {
        }


        /// <summary>
        /// valueB and valueC are BBParameter&lt;float&gt; in this task, and the other seven entries
        /// match the integer tasks. Member and JSON names coincide, and DoDeserialize reads the
        /// keys in the order listed here.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member { MemberName = "m_announce", JsonName = "m_announce", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member { MemberName = "m_announceIconData", JsonName = "m_announceIconData", StorageType = "Announcement.IconData" }, new fsAotVersionInfo.Member { MemberName = "Operation", JsonName = "Operation", StorageType = "ParadoxNotion.OperationMethod" }, new fsAotVersionInfo.Member { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<float>" }, new fsAotVersionInfo.Member { MemberName = "SecondOperation", JsonName = "SecondOperation", StorageType = "ParadoxNotion.OperationMethod" }, new fsAotVersionInfo.Member { MemberName = "valueC", JsonName = "valueC", StorageType = "NodeCanvas.Framework.BBParameter<float>" }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

        /// <summary>
        /// The explicit implementation makes the version info visible only through an
        /// fsIAotConverter reference.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }
        /// <summary>
        /// Static, so all instances of this converter share the same default task.
        /// </summary>
        private static SetGoldFloatTask _defaultModel;
        private static SetGoldFloatTask defaultModel
        {
            get
            {
                // Created lazily on the first serialize call and reused by every call after it.
                if (_defaultModel == null)
                {
                    _defaultModel = new SetGoldFloatTask();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Writes eight members into the caller's dictionary; _node is left out of the output.
        /// </summary>
        protected override fsResult DoSerialize(SetGoldFloatTask model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            // Fetched once so the eight calls below read their default values from one instance.
            var defaultInstance = defaultModel;

            // No step checks the running result before continuing, so a failure here still lets
            // the other seven members be written and is recorded in the sum.
            result += SerializeMember(serialized, null, "m_announce", model.m_announce, defaultInstance.m_announce, false);
            result += SerializeMember(serialized, null, "m_announceIconData", model.m_announceIconData, defaultInstance.m_announceIconData, false);
            result += SerializeMember(serialized, null, "Operation", model.Operation, defaultInstance.Operation, false);
            result += SerializeMember(serialized, null, "valueB", model.valueB, defaultInstance.valueB, false);
            result += SerializeMember(serialized, null, "SecondOperation", model.SecondOperation, defaultInstance.SecondOperation, false);
            result += SerializeMember(serialized, null, "valueC", model.valueC, defaultInstance.valueC, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);

            return result;
        }
        /// <summary>
        /// Deserializes nine keys onto the model passed by ref; _node is the key that DoSerialize
        /// does not produce.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref SetGoldFloatTask model)
        {
            var result = fsResult.Success;

            // Each member is copied into a local, handed to DeserializeMember by ref, then
            // assigned back. C# cannot pass a property by ref, so this pattern holds whether the
            // member is a field or a property.
            var tempModel6 = model.m_announce;
            result += DeserializeMember(data, null, "m_announce", ref tempModel6);
            model.m_announce = tempModel6;
            var tempModel7 = model.m_announceIconData;
            result += DeserializeMember(data, null, "m_announceIconData", ref tempModel7);
            model.m_announceIconData = tempModel7;
            var tempModel8 = model.Operation;
            result += DeserializeMember(data, null, "Operation", ref tempModel8);
            model.Operation = tempModel8;
            var tempModel9 = model.valueB;
            result += DeserializeMember(data, null, "valueB", ref tempModel9);
            model.valueB = tempModel9;
            var tempModel10 = model.SecondOperation;
            result += DeserializeMember(data, null, "SecondOperation", ref tempModel10);
            model.SecondOperation = tempModel10;
            var tempModel11 = model.valueC;
            result += DeserializeMember(data, null, "valueC", ref tempModel11);
            model.valueC = tempModel11;
            // Although DoSerialize never writes _node, it is read here, so what it ends up holding
            // depends on the incoming data and on DeserializeMember.
            var tempModel12 = model._node;
            result += DeserializeMember(data, null, "_node", ref tempModel12);
            model._node = tempModel12;
            var tempModel13 = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref tempModel13);
            model._isActive = tempModel13;
            var tempModel14 = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref tempModel14);
            model.overrideAgent = tempModel14;

            // Example: a failure in the _isActive step still lets overrideAgent be read, and the
            // returned result sums the outcome of all nine steps.
            return result;
        }

        /// <summary>
        /// Takes no information from its arguments and always returns a new task from the public
        /// parameterless constructor, with defaults that DoDeserialize then overwrites.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new SetGoldFloatTask();
        }
    }
}
