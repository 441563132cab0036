/*
 * Converts AddGridLayoutChoiceWindowElementTask to and from FullSerializer dictionaries by reading
 * and writing its fields directly. Serialization writes three fields, passing each field's value
 * from a shared default instance next to the live value. Deserialization reads four fields,
 * including _node, through temporaries and adds up every per-member result. CreateInstance
 * supplies the blank object that deserialization fills.
 */
using UnityEngine;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class AddGridLayoutChoiceWindowElementTask_DirectConverter : fsDirectConverter<AddGridLayoutChoiceWindowElementTask>, fsIAotConverter
    {
        private static AddGridLayoutChoiceWindowElementTask _defaultModel;
        /// <summary>
        /// Records the four member names, JSON keys and storage types that this converter covers,
        /// along with a public constructor.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member { MemberName = "m_bbCardElements", JsonName = "m_bbCardElements", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardElementLink>>" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }
        /// <summary>
        /// Created on first access and then reused by every DoSerialize call, so each comparison
        /// uses the values of a freshly constructed task.
        /// </summary>
        private static AddGridLayoutChoiceWindowElementTask defaultModel
        {
            get
            {
                if (_defaultModel == null) { _defaultModel = new AddGridLayoutChoiceWindowElementTask(); }
                return _defaultModel;
            }
        }
        protected override fsResult DoSerialize(AddGridLayoutChoiceWindowElementTask model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;
            var defaultModel = AddGridLayoutChoiceWindowElementTask_DirectConverter.defaultModel;
            // Each value is sent with the default instance's matching field, and the results are
            // combined with +=, so every later member is still written after an earlier failure.
            result += SerializeMember(serialized, null, "m_bbCardElements", model.m_bbCardElements, defaultModel.m_bbCardElements);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref AddGridLayoutChoiceWindowElementTask model)
        {
            fsResult result = fsResult.Success;
            // Each field is copied into a local, passed by ref and then assigned back, so
            // DeserializeMember can replace the value through the local.
            var tempm_bbCardElements = model.m_bbCardElements;
            result += DeserializeMember(data, null, "m_bbCardElements", ref tempm_bbCardElements);
            model.m_bbCardElements = tempm_bbCardElements;
            var temp_node = model._node;
            result += DeserializeMember(data, null, "_node", ref temp_node);
            model._node = temp_node;
            var temp_isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref temp_isActive);
            model._isActive = temp_isActive;
            var tempoverrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref tempoverrideAgent);
            model.overrideAgent = tempoverrideAgent;
            return result;
        }
        /// <summary>
        /// Ignores both the data and the requested type and always returns a new task with its
        /// constructor's defaults.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new AddGridLayoutChoiceWindowElementTask();
        }
    }
}
