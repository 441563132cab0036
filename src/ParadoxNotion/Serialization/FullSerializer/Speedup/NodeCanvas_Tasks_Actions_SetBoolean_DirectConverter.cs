/*
 * Serializes SetBoolean tasks to a dictionary of fsData values keyed by member name and restores
 * them from one. CreateInstance returns a blank task, DoDeserialize sets boolVariable, setTo,
 * _node, _isActive and overrideAgent, and DoSerialize writes all but _node. Each written member
 * goes in alongside the same member of a static default task that is created once and shared.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class NodeCanvas_Tasks_Actions_SetBoolean_DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetBoolean>, fsIAotConverter {
		/// <summary>
		/// Created lazily by defaultModel and then reused by every DoSerialize call of every
		/// converter instance.
		/// </summary>
		private static NodeCanvas.Tasks.Actions.SetBoolean _defaultModel;
		/// <summary>
		/// Five entries; setTo is stored as the nested BoolSetModes type, so its StorageType names
		/// SetBoolean as the outer type.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]{
				new fsAotVersionInfo.Member() {
					MemberName = "boolVariable",
					JsonName = "boolVariable",
					StorageType = "NodeCanvas.Framework.BBParameter<bool>"
				},
				new fsAotVersionInfo.Member() {
					MemberName = "setTo",
					JsonName = "setTo",
					StorageType = "NodeCanvas.Tasks.Actions.SetBoolean.BoolSetModes"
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
				}
			}
		};

		public NodeCanvas_Tasks_Actions_SetBoolean_DirectConverter () {}
		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get {
				return _versionInfo;
			}
		}

		private static NodeCanvas.Tasks.Actions.SetBoolean defaultModel {
			get {
				// The default task exists only after the first access.
				if (_defaultModel == null) {
					_defaultModel = new NodeCanvas.Tasks.Actions.SetBoolean(); 
				}
				return _defaultModel;
			}
		}
		
		protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetBoolean model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;
			NodeCanvas.Tasks.Actions.SetBoolean defaultValue = defaultModel;
			// boolVariable, setTo, _isActive and overrideAgent are written in that order, each
			// next to its default counterpart.
			result += this.SerializeMember(serialized, null, "boolVariable", model.boolVariable, defaultValue.boolVariable, false);
			result += this.SerializeMember(serialized, null, "setTo", model.setTo, defaultValue.setTo, false);
			// Each result is added to result, and the method keeps going after a failure.
			result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultValue._isActive, false);
			result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultValue.overrideAgent, false);
			return result;
		}
		
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetBoolean model) {
			fsResult result = fsResult.Success;
			NodeCanvas.Framework.BBParameter<bool> t2 = model.boolVariable;
			result += this.DeserializeMember(data, null, "boolVariable", ref t2);
			model.boolVariable = t2;
			// setTo follows the same copy, by-ref read and assign-back sequence as the other
			// members.
			NodeCanvas.Tasks.Actions.SetBoolean.BoolSetModes t3 = model.setTo;
			result += this.DeserializeMember(data, null, "setTo", ref t3);
			model.setTo = t3;
			// _node is read here but has no matching write in DoSerialize.
			NodeCanvas.Framework.Node t6 = model._node;
			result += this.DeserializeMember(data, null, "_node", ref t6);
			model._node = t6;
			bool t7 = model._isActive;
			result += this.DeserializeMember(data, null, "_isActive", ref t7);
			model._isActive = t7;
			NodeCanvas.Framework.Task.TaskAgent t1 = model.overrideAgent;
			result += this.DeserializeMember(data, null, "overrideAgent", ref t1);
			model.overrideAgent = t1;
			return result;
		}
		
		public override object CreateInstance(fsData data, System.Type storageType) {
			// The incoming data is ignored. The task starts from its public constructor and gets
			// its values in DoDeserialize.
			return new NodeCanvas.Tasks.Actions.SetBoolean();
		}
	}
}
