/*
 * Converts PickListElement<Spice.Direction> objects for FullSerializer with direct member reads
 * and writes, avoiding per-member reflection. Serialization stores members under fixed JSON keys
 * and supplies, for each one, the value from a lazily built shared default instance.
 * Deserialization reads each key into a local and assigns it back onto the object CreateInstance
 * made. The version table lists the six members with keys and storage types.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class NodeCanvas_Tasks_Actions_PickListElement_Spice_Direction__DirectConverter : fsDirectConverter<PickListElement<Spice.Direction>>, fsIAotConverter
    {
        private static PickListElement<Spice.Direction> _defaultModel;
        /// <summary>
        /// Null until the first serialization, then constructed once and kept for the life of the
        /// class; it is shared by all converter objects.
        /// </summary>
        private static PickListElement<Spice.Direction> defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new PickListElement<Spice.Direction>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// This is an explicit interface implementation, so the table is exposed only through an
        /// fsIAotConverter reference.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;

        /// <summary>
        /// Each entry holds a member name, the JSON key the methods below use for it, and its
        /// storage type as text. The table is built per converter object.
        /// </summary>
        private readonly fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Spice.Direction>>" },
                new fsAotVersionInfo.Member { MemberName = "index", JsonName = "index", StorageType = "NodeCanvas.Framework.BBParameter<int>" },
                new fsAotVersionInfo.Member { MemberName = "saveAs", JsonName = "saveAs", StorageType = "NodeCanvas.Framework.BBParameter<Spice.Direction>" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };

        /// <summary>
        /// Member results are combined with += and nothing returns early, so a failed member does
        /// not stop the members after it from being written.
        /// </summary>
        protected override fsResult DoSerialize(PickListElement<Spice.Direction> model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;

            var defaultModelForComparison = defaultModel;
            result += SerializeMember(serialized, null, "targetList", model.targetList, defaultModelForComparison.targetList);
            result += SerializeMember(serialized, null, "index", model.index, defaultModelForComparison.index);
            result += SerializeMember(serialized, null, "saveAs", model.saveAs, defaultModelForComparison.saveAs);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModelForComparison._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModelForComparison.overrideAgent);

            return result;
        }

        /// <summary>
        /// This expects an existing instance to fill, normally the one from CreateInstance, since
        /// every member is assigned onto model.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PickListElement<Spice.Direction> model)
        {
            var result = fsResult.Success;

            // Copying to a local lets the member be passed by ref, because a ref argument must be
            // a variable. The local starts with the current value and is assigned back afterwards.
            var model_targetList = model.targetList;
            result += DeserializeMember(data, null, "targetList", ref model_targetList);
            model.targetList = model_targetList;

            var model_index = model.index;
            result += DeserializeMember(data, null, "index", ref model_index);
            model.index = model_index;

            var model_saveAs = model.saveAs;
            result += DeserializeMember(data, null, "saveAs", ref model_saveAs);
            model.saveAs = model_saveAs;

            var model__node = model._node;
            result += DeserializeMember(data, null, "_node", ref model__node);
            model._node = model__node;

            var model__isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref model__isActive);
            model._isActive = model__isActive;

            var model_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref model_overrideAgent);
            model.overrideAgent = model_overrideAgent;

            return result;
        }

        /// <summary>
        /// This ignores data and storageType and returns a new empty object built with the
        /// parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new PickListElement<Spice.Direction>();
        }
    }
}
