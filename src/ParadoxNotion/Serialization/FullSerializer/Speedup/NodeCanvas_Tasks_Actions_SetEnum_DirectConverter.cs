/*
 * Maps SetEnum tasks to and from a dictionary of named fsData entries with one explicit call per
 * member. CreateInstance supplies an empty task, DoDeserialize assigns valueA, valueB, _node,
 * _isActive and overrideAgent, and DoSerialize writes those members except _node. A static default
 * task, built on first use and shared, is passed alongside each written member.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class NodeCanvas_Tasks_Actions_SetEnum_DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetEnum>, fsIAotConverter {
		/// <summary>
		/// Shared default SetEnum; null until defaultModel first builds it.
		/// </summary>
		private static NodeCanvas.Tasks.Actions.SetEnum _defaultModel;
		/// <summary>
		/// valueA and valueB both use BBObjectParameter as their storage type; the rest match the
		/// other task converters.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]{
				new fsAotVersionInfo.Member() {
					MemberName = "valueA",
					JsonName = "valueA",
					StorageType = "NodeCanvas.Framework.Internal.BBObjectParameter"
				},
				new fsAotVersionInfo.Member() {
					MemberName = "valueB",
					JsonName = "valueB",
					StorageType = "NodeCanvas.Framework.Internal.BBObjectParameter"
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

		public NodeCanvas_Tasks_Actions_SetEnum_DirectConverter () {}
		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get {
				return _versionInfo;
			}
		}

		private static NodeCanvas.Tasks.Actions.SetEnum defaultModel {
			get {
				if (_defaultModel == null) {
					// Only the first access constructs the default; later calls reuse it.
					_defaultModel = new NodeCanvas.Tasks.Actions.SetEnum(); 
				}
				return _defaultModel;
			}
		}
		
		protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetEnum model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;
			// The same default instance feeds all four SerializeMember calls.
			NodeCanvas.Tasks.Actions.SetEnum defaultValue = defaultModel;
			// Results from valueA, valueB, _isActive and overrideAgent are merged into result, and
			// the method does not stop at a failure.
			result += this.SerializeMember(serialized, null, "valueA", model.valueA, defaultValue.valueA, false);
			result += this.SerializeMember(serialized, null, "valueB", model.valueB, defaultValue.valueB, false);
			result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultValue._isActive, false);
			result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultValue.overrideAgent, false);
			return result;
		}
		
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetEnum model) {
			fsResult result = fsResult.Success;
			// Each member is copied out, handed to DeserializeMember by ref, and assigned back, so
			// the model ends up holding what the call left in the local.
			NodeCanvas.Framework.Internal.BBObjectParameter t2 = model.valueA;
			result += this.DeserializeMember(data, null, "valueA", ref t2);
			model.valueA = t2;
			NodeCanvas.Framework.Internal.BBObjectParameter t3 = model.valueB;
			result += this.DeserializeMember(data, null, "valueB", ref t3);
			model.valueB = t3;
			// _node is read here even though DoSerialize writes no "_node" key.
			NodeCanvas.Framework.Node t7 = model._node;
			result += this.DeserializeMember(data, null, "_node", ref t7);
			model._node = t7;
			bool t8 = model._isActive;
			result += this.DeserializeMember(data, null, "_isActive", ref t8);
			model._isActive = t8;
			NodeCanvas.Framework.Task.TaskAgent t1 = model.overrideAgent;
			result += this.DeserializeMember(data, null, "overrideAgent", ref t1);
			model.overrideAgent = t1;
			return result;
		}
		
		public override object CreateInstance(fsData data, System.Type storageType) {
			// storageType and data are unused. A blank task from the public constructor is
			// returned for DoDeserialize to fill.
			return new NodeCanvas.Tasks.Actions.SetEnum();
		}
	}
}
