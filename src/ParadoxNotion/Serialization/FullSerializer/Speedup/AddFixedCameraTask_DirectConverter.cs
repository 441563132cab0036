/*
 * Converts AddFixedCameraTask to and from fsData. The task adds no members of its own, so the
 * converter handles only task-level state. DoSerialize writes _isActive and overrideAgent, and
 * DoDeserialize reads those and _node. CreateInstance gives the object that DoDeserialize fills,
 * and a lazily built static default task is passed beside each written value.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class AddFixedCameraTask_DirectConverter : fsDirectConverter<AddFixedCameraTask>, fsIAotConverter
    {
		/// <summary>
		/// Shared default, created on the first read of defaultModel.
		/// </summary>
		private static AddFixedCameraTask _defaultModel;
        /// <summary>
        /// Three entries, _node, _isActive and overrideAgent, each stored under its own name.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }
        private static AddFixedCameraTask defaultModel
		{ 
			get 
			{
                // Runs the AddFixedCameraTask constructor once. Its _isActive and overrideAgent
                // become the defaults for every write.
                if (_defaultModel == null) { _defaultModel = new AddFixedCameraTask(); }
			    return _defaultModel;
			}
        }
        protected override fsResult DoSerialize(AddFixedCameraTask model, System.Collections.Generic.Dictionary<string, fsData> serialized )
        {
            fsResult result = fsResult.Success;
            var defaultModel = AddFixedCameraTask_DirectConverter.defaultModel;
            // Only two members are written, and their outcomes are merged through +=. _node is not
            // written.
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return result;
        }
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref AddFixedCameraTask model )
        {
            fsResult result = fsResult.Success;
            // Each of the three members gets a local copy, a ref read and a write-back, so the
            // model takes whatever value DeserializeMember leaves in the local.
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
        public override object CreateInstance(fsData data, System.Type storageType) 
		{
			// Returns a bare task without consulting data.
			return new AddFixedCameraTask();
        }
    }
}
