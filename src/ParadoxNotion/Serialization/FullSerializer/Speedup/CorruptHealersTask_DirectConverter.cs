/*
 * Converts CorruptHealersTask objects to and from the serializer's dictionary of fsData. Unlike
 * the condition converters in this set it has no _invert key; its own member is m_healing, a
 * BBParameter<int>. DoSerialize writes m_healing, _isActive and overrideAgent. DoDeserialize reads
 * those plus _node onto the model it receives by ref, and CreateInstance supplies the new object
 * to fill.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class CorruptHealersTask_DirectConverter : fsDirectConverter<CorruptHealersTask>, fsIAotConverter {
		/// <summary>
		/// Static, lazily created default instance shared by all converters of this type.
		/// </summary>
		private static CorruptHealersTask _defaultModel;
		/// <summary>
		/// StorageType spells the parameter as BBParameter&lt;int&gt;, while the code uses
		/// System.Int32; both are the same type.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
         IsConstructorPublic = true
         , Members = new [] {
            new fsAotVersionInfo.Member() {
               MemberName = "m_healing"
               , JsonName = "m_healing"
               , StorageType = "NodeCanvas.Framework.BBParameter<int>"
               
            }
            , new fsAotVersionInfo.Member() {
               MemberName = "_node"
               , JsonName = "_node"
               , StorageType = "NodeCanvas.Framework.Node"
               
            }
            , new fsAotVersionInfo.Member() {
               MemberName = "_isActive"
               , JsonName = "_isActive"
               , StorageType = "bool"
               
            }
            , new fsAotVersionInfo.Member() {
               MemberName = "overrideAgent"
               , JsonName = "overrideAgent"
               , StorageType = "NodeCanvas.Framework.Task.TaskAgent"
               
            }
         }
      };
	
		public CorruptHealersTask_DirectConverter() {
		}
	
		/// <summary>
		/// Reachable only through an fsIAotConverter reference.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get {
				return _versionInfo;
			}
		}
	
		/// <summary>
		/// The first read constructs the default task, and later reads reuse it.
		/// </summary>
		private static CorruptHealersTask defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new CorruptHealersTask();
				}
				return _defaultModel;
			}
		}
		protected override fsResult DoSerialize(CorruptHealersTask model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;
			var defaultValue = defaultModel;
	
			// m_healing is written as the whole BBParameter, with the default instance's
			// BBParameter as its default value.
			result += this.SerializeMember<NodeCanvas.Framework.BBParameter<System.Int32>>(serialized, null, "m_healing", model.m_healing, defaultValue.m_healing, false);
			result += this.SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, defaultValue._isActive, false);
			result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultValue.overrideAgent, false);
			
			return result;
		}
	
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref CorruptHealersTask model) {
			fsResult result = fsResult.Success;
	
			// Because DeserializeMember cannot read an out argument, the model's value copied into
			// each local is not an input; each field takes whatever the call assigns.
			NodeCanvas.Framework.BBParameter<System.Int32> ___m_healing = model.m_healing;
			result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<System.Int32>>(data, null, "m_healing", out ___m_healing);
			model.m_healing = ___m_healing;
			NodeCanvas.Framework.Node ___node = model._node;
			result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", out ___node);
			model._node = ___node;
			System.Boolean ___isActive = model._isActive;
			result += this.DeserializeMember<System.Boolean>(data, null, "_isActive", out ___isActive);
			model._isActive = ___isActive;
			NodeCanvas.Framework.Task.TaskAgent ___overrideAgent = model.overrideAgent;
			result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", out ___overrideAgent);
			model.overrideAgent = ___overrideAgent;
			return result;
		}
	
		/// <summary>
		/// Always returns a new task from the parameterless constructor; data and storageType are
		/// ignored.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new CorruptHealersTask();
		}
	}
	
}
