/*
 * Converts ConditionTaskThiefData objects to and from the serializer's dictionary of fsData. Three
 * members are composite values: a ConditionTaskCard and two ConditionTaskThiefData.CheckInt
 * fields. The CheckInt type has its own converter,
 * ConditionTaskThiefData_CheckInt_DirectConverter, which stores checkType and compareTo.
 * DoSerialize writes six keys in declaration order and DoDeserialize reads seven, adding _node,
 * and each member's fsResult is added into one result. CreateInstance provides the object that
 * DoDeserialize fills, and a static default instance supplies the default value passed with each
 * written member.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class ConditionTaskThiefData_DirectConverter : fsDirectConverter<ConditionTaskThiefData>, fsIAotConverter {
		/// <summary>
		/// Null until the defaultModel getter runs; static, so shared by all instances of this
		/// converter.
		/// </summary>
		private static ConditionTaskThiefData _defaultModel;
		/// <summary>
		/// Seven entries; m_goldCondition and m_foodCondition both have StorageType
		/// ConditionTaskThiefData.CheckInt, and every JsonName equals its MemberName and the
		/// literal key used below.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
         IsConstructorPublic = true
         , Members = new [] {
            new fsAotVersionInfo.Member() {
               MemberName = "m_equipmentCardCondition"
               , JsonName = "m_equipmentCardCondition"
               , StorageType = "ConditionTaskCard"
               
            }
            , new fsAotVersionInfo.Member() {
               MemberName = "m_goldCondition"
               , JsonName = "m_goldCondition"
               , StorageType = "ConditionTaskThiefData.CheckInt"
               
            }
            , new fsAotVersionInfo.Member() {
               MemberName = "m_foodCondition"
               , JsonName = "m_foodCondition"
               , StorageType = "ConditionTaskThiefData.CheckInt"
               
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
	
		public ConditionTaskThiefData_DirectConverter() {
		}
	
		/// <summary>
		/// Only reachable through an fsIAotConverter reference; returns this instance's
		/// _versionInfo.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get {
				return _versionInfo;
			}
		}
	
		/// <summary>
		/// The first read constructs the default ConditionTaskThiefData, and every later read
		/// returns that cached object.
		/// </summary>
		private static ConditionTaskThiefData defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new ConditionTaskThiefData();
				}
				return _defaultModel;
			}
		}
		protected override fsResult DoSerialize(ConditionTaskThiefData model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;
			var defaultValue = defaultModel;
	
			// The card condition and the two CheckInt fields are passed as whole objects, together
			// with the default instance's objects for the same fields; no keys from inside them
			// are written here.
			result += this.SerializeMember<ConditionTaskCard>(serialized, null, "m_equipmentCardCondition", model.m_equipmentCardCondition, defaultValue.m_equipmentCardCondition, false);
			result += this.SerializeMember<ConditionTaskThiefData.CheckInt>(serialized, null, "m_goldCondition", model.m_goldCondition, defaultValue.m_goldCondition, false);
			result += this.SerializeMember<ConditionTaskThiefData.CheckInt>(serialized, null, "m_foodCondition", model.m_foodCondition, defaultValue.m_foodCondition, false);
			// The inherited condition fields follow, under the same key names the other condition
			// converters use.
			result += this.SerializeMember<System.Boolean>(serialized, null, "_invert", model._invert, defaultValue._invert, false);
			result += this.SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, defaultValue._isActive, false);
			result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultValue.overrideAgent, false);
			
			return result;
		}
	
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskThiefData model) {
			fsResult result = fsResult.Success;
	
			// Each member is read with the same pattern: a local seeded from the model,
			// DeserializeMember through out, then assignment back. Because a callee cannot read an
			// out argument, the seed is not an input, and each field takes whatever the call
			// assigns.
			ConditionTaskCard ___m_equipmentCardCondition = model.m_equipmentCardCondition;
			result += this.DeserializeMember<ConditionTaskCard>(data, null, "m_equipmentCardCondition", out ___m_equipmentCardCondition);
			model.m_equipmentCardCondition = ___m_equipmentCardCondition;
			ConditionTaskThiefData.CheckInt ___m_goldCondition = model.m_goldCondition;
			result += this.DeserializeMember<ConditionTaskThiefData.CheckInt>(data, null, "m_goldCondition", out ___m_goldCondition);
			model.m_goldCondition = ___m_goldCondition;
			ConditionTaskThiefData.CheckInt ___m_foodCondition = model.m_foodCondition;
			result += this.DeserializeMember<ConditionTaskThiefData.CheckInt>(data, null, "m_foodCondition", out ___m_foodCondition);
			model.m_foodCondition = ___m_foodCondition;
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
			// result carries every member's outcome; none of the calls stop the method early.
			return result;
		}
	
		/// <summary>
		/// Ignores data and storageType and always returns a new object from the parameterless
		/// constructor.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new ConditionTaskThiefData();
		}
	}
	
}
