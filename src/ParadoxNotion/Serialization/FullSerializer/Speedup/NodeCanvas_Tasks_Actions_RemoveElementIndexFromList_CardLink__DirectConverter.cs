/*
 * Maps RemoveElementIndexFromList<CardLink> tasks to and from a dictionary of named fsData
 * entries, using one explicit call per member. CreateInstance makes an empty task, and
 * DoDeserialize then fills targetList, targetIndex, _node, _isActive and overrideAgent on it.
 * DoSerialize writes all of those except _node. A lazily built default task is static state shared
 * by every DoSerialize call.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class NodeCanvas_Tasks_Actions_RemoveElementIndexFromList_CardLink__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.RemoveElementIndexFromList<CardLink>>, fsIAotConverter {
		/// <summary>
		/// Stays null until defaultModel is first read; after that one instance is shared by every
		/// converter of this type.
		/// </summary>
		private static NodeCanvas.Tasks.Actions.RemoveElementIndexFromList<CardLink> _defaultModel;
		/// <summary>
		/// Five entries whose JSON names match the keys used in DoSerialize and DoDeserialize; keep
		/// them in step when a member is added or renamed.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]{
				new fsAotVersionInfo.Member() {
					MemberName = "targetList",
					JsonName = "targetList",
					StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
				},
				new fsAotVersionInfo.Member() {
					MemberName = "targetIndex",
					JsonName = "targetIndex",
					StorageType = "NodeCanvas.Framework.BBParameter<int>"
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

		public NodeCanvas_Tasks_Actions_RemoveElementIndexFromList_CardLink__DirectConverter () {}
		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get {
				return _versionInfo;
			}
		}

		private static NodeCanvas.Tasks.Actions.RemoveElementIndexFromList<CardLink> defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new NodeCanvas.Tasks.Actions.RemoveElementIndexFromList<CardLink>(); 
				}
				return _defaultModel;
			}
		}
		
		protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.RemoveElementIndexFromList<CardLink> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;
			// Each SerializeMember call below receives the matching member of this one default
			// task next to the model's own value.
			NodeCanvas.Tasks.Actions.RemoveElementIndexFromList<CardLink> defaultValue = defaultModel;
			// Results are merged with +=. There is no early return, so a failing member does not
			// stop the later ones from being written.
			result += this.SerializeMember(serialized, null, "targetList", model.targetList, defaultValue.targetList, false);
			result += this.SerializeMember(serialized, null, "targetIndex", model.targetIndex, defaultValue.targetIndex, false);
			result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultValue._isActive, false);
			result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultValue.overrideAgent, false);
			return result;
		}
		
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.RemoveElementIndexFromList<CardLink> model) {
			fsResult result = fsResult.Success;
			// The local starts with the model's current value. DeserializeMember updates it by
			// ref, and the assignment stores the outcome back on the model.
			NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> t2 = model.targetList;
			result += this.DeserializeMember(data, null, "targetList", ref t2);
			model.targetList = t2;
			NodeCanvas.Framework.BBParameter<int> t3 = model.targetIndex;
			result += this.DeserializeMember(data, null, "targetIndex", ref t3);
			model.targetIndex = t3;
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
			// Both data and storageType are ignored. The public parameterless constructor supplies
			// the blank task that DoDeserialize then fills.
			return new NodeCanvas.Tasks.Actions.RemoveElementIndexFromList<CardLink>();
		}
	}
}
