/*
 * Converts a FilterList<CardLink> to and from a dictionary of fsData entries keyed by field name,
 * reading and writing each field in code. The serializer first calls CreateInstance for an empty
 * object, and DoDeserialize then copies each keyed entry into its field. DoSerialize goes the
 * other way, pairing each field with the same field of one shared default instance. _versionInfo
 * lists six members, but DoSerialize writes five keys and leaves out _node, which DoDeserialize
 * still reads.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {


    public class FilterList_CardLink__DirectConverter : fsDirectConverter<FilterList<CardLink>>, fsIAotConverter {

        /// <summary>
        /// Static, so one default instance is shared by every converter of this type; it stays null
        /// until defaultModel is first read.
        /// </summary>
        private static FilterList<CardLink> _defaultModel;

        /// <summary>
        /// Reached only through the explicit fsIAotConverter.VersionInfo property. MemberName and
        /// JsonName are equal in every entry, so the JSON keys match the field names. When a field
        /// is added or renamed, these entries and the string keys in both DoSerialize and
        /// DoDeserialize have to change together.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
    {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[]
        {
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_items",
                JsonName = "m_items",
                StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_condition",
                JsonName = "m_condition",
                StorageType = "NodeCanvas.Framework.ConditionTask"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_results",
                JsonName = "m_results",
                StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "_node",
                JsonName = "_node",
                StorageType = "NodeCanvas.Framework.Node"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "_isActive",
                JsonName = "_isActive",
                StorageType = "bool"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "overrideAgent",
                JsonName = "overrideAgent",
                StorageType = "NodeCanvas.Framework.Task.TaskAgent"
            }
        }
    };
        fsAotVersionInfo fsIAotConverter.VersionInfo { 
            get { return _versionInfo; }
        }

        /// <summary>
        /// Creates the default instance on first read and returns that same object on every later
        /// read; this class only reads its fields.
        /// </summary>
        private static FilterList<CardLink> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new FilterList<CardLink>();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(FilterList<CardLink> model, Dictionary<string, fsData> serialized)  {
            var result = fsResult.Success;
            var _ = defaultModel;
    
            // Each call gets the live value plus the same field of the default instance. The +=
            // folds every member's fsResult into one, so a problem in any field reaches the
            // caller, not just the last one.
            result += SerializeMember(serialized, null, "m_items", model.m_items, _.m_items);
            result += SerializeMember(serialized, null, "m_condition", model.m_condition, _.m_condition);
            result += SerializeMember(serialized, null, "m_results", model.m_results, _.m_results);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, _._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, _.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref FilterList<CardLink> model) {
            fsResult result = fsResult.Success;
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> member_m_items = model.m_items;
            // The local is preloaded from the field, but the parameter is out, so
            // DeserializeMember must assign it before returning; the field is replaced by what the
            // call produced rather than kept.
            result += DeserializeMember(data, null, "m_items", out member_m_items);
            model.m_items = member_m_items;
            NodeCanvas.Framework.ConditionTask member_m_condition = model.m_condition;
            result += DeserializeMember(data, null, "m_condition", out member_m_condition);
            model.m_condition = member_m_condition;
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> member_m_results = model.m_results;
            result += DeserializeMember(data, null, "m_results", out member_m_results);
            model.m_results = member_m_results;
            NodeCanvas.Framework.Node member__node = model._node;
            result += DeserializeMember(data, null, "_node", out member__node);
            model._node = member__node;
            bool member__isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out member__isActive);
            model._isActive = member__isActive;
            NodeCanvas.Framework.Task.TaskAgent member_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out member_overrideAgent);
            model.overrideAgent = member_overrideAgent;

            return result;
        }

        /// <summary>
        /// Ignores both arguments and relies on the public parameterless constructor; DoDeserialize
        /// then fills the returned object through its ref parameter.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new FilterList<CardLink>();
        }
    }
    
}
