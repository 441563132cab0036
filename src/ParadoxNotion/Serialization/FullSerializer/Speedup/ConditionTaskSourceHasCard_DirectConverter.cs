/*
 * Converts ConditionTaskSourceHasCard objects to and from the serializer's per-object dictionary
 * of fsData. Besides the shared condition fields it handles two nested values, a
 * BBParameter<CardType> and a ConditionTaskCard, each passed whole to SerializeMember or
 * DeserializeMember under its own key. DoSerialize writes five keys and DoDeserialize reads six,
 * adding _node. CreateInstance returns the empty object that DoDeserialize fills through its ref
 * parameter. A static default instance supplies the default value passed with each written member.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class ConditionTaskSourceHasCard_DirectConverter : fsDirectConverter<ConditionTaskSourceHasCard>, fsIAotConverter {
		/// <summary>
		/// Null until defaultModel is first read; being static, the one instance is shared by all
		/// converters of this type.
		/// </summary>
		private static ConditionTaskSourceHasCard _defaultModel;
		/// <summary>
		/// The StorageType strings name the declared types as text, including the generic
		/// BBParameter&lt;CardType&gt;; the methods below take their types from generic arguments,
		/// not from these strings.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
         IsConstructorPublic = true
         , Members = new [] {
            new fsAotVersionInfo.Member() {
               MemberName = "m_cardType"
               , JsonName = "m_cardType"
               , StorageType = "NodeCanvas.Framework.BBParameter<CardType>"
               
            }
            , new fsAotVersionInfo.Member() {
               MemberName = "m_cardConditionTask"
               , JsonName = "m_cardConditionTask"
               , StorageType = "ConditionTaskCard"
               
            }
            , new fsAotVersionInfo.Member() {
               MemberName = "_invert"
               , JsonName = "_invert"
               , StorageType = "bool"
               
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
	
		public ConditionTaskSourceHasCard_DirectConverter() {
		}
	
		/// <summary>
		/// Returns this instance's own version info through the explicit fsIAotConverter member.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get {
				return _versionInfo;
			}
		}
	
		/// <summary>
		/// Lazy getter: the first call constructs the default, and later calls return the cached
		/// object.
		/// </summary>
		private static ConditionTaskSourceHasCard defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new ConditionTaskSourceHasCard();
				}
				return _defaultModel;
			}
		}
		protected override fsResult DoSerialize(ConditionTaskSourceHasCard model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;
			var defaultValue = defaultModel;
	
			// The nested objects go to SerializeMember with their declared type as the generic
			// argument; this method writes no keys from inside them itself.
			result += this.SerializeMember<NodeCanvas.Framework.BBParameter<CardType>>(serialized, null, "m_cardType", model.m_cardType, defaultValue.m_cardType, false);
			result += this.SerializeMember<ConditionTaskCard>(serialized, null, "m_cardConditionTask", model.m_cardConditionTask, defaultValue.m_cardConditionTask, false);
			// result accumulates every member's fsResult, and no call ends the method early.
			result += this.SerializeMember<System.Boolean>(serialized, null, "_invert", model._invert, defaultValue._invert, false);
			result += this.SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, defaultValue._isActive, false);
			result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultValue.overrideAgent, false);
			
			return result;
		}
	
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskSourceHasCard model) {
			fsResult result = fsResult.Success;
	
			// The local is seeded from the model, but as an out argument DeserializeMember cannot
			// read it, so the field is replaced by whatever the call assigns.
			NodeCanvas.Framework.BBParameter<CardType> ___m_cardType = model.m_cardType;
			result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<CardType>>(data, null, "m_cardType", out ___m_cardType);
			model.m_cardType = ___m_cardType;
			ConditionTaskCard ___m_cardConditionTask = model.m_cardConditionTask;
			result += this.DeserializeMember<ConditionTaskCard>(data, null, "m_cardConditionTask", out ___m_cardConditionTask);
			model.m_cardConditionTask = ___m_cardConditionTask;
			System.Boolean ___invert = model._invert;
			result += this.DeserializeMember<System.Boolean>(data, null, "_invert", out ___invert);
			model._invert = ___invert;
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
		/// Always returns a new instance built by the parameterless constructor, whatever data
		/// holds.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new ConditionTaskSourceHasCard();
		}
	}
	
}
