/*
 * Converts ConditionTaskTrialStatus objects to and from the serializer's dictionary of fsData. It
 * handles one task-specific member, m_status, a BBParameter<Trial.StatusType>, alongside the
 * inherited condition fields. DoSerialize writes m_status, _invert, _isActive and overrideAgent;
 * DoDeserialize reads those and _node and assigns each back to the model it receives by ref.
 * CreateInstance returns the new object that deserialization fills, and a static default instance
 * supplies the default value given with each written member.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class ConditionTaskTrialStatus_DirectConverter : fsDirectConverter<ConditionTaskTrialStatus>, fsIAotConverter {
		/// <summary>
		/// Shared static default, built on the first read of defaultModel.
		/// </summary>
		private static ConditionTaskTrialStatus _defaultModel;
		/// <summary>
		/// Five entries whose JsonName equals MemberName; the methods below take their types from
		/// generic arguments, not from these StorageType strings.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
         IsConstructorPublic = true
         , Members = new [] {
            new fsAotVersionInfo.Member() {
               MemberName = "m_status"
               , JsonName = "m_status"
               , StorageType = "NodeCanvas.Framework.BBParameter<Trial.StatusType>"
               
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
	
		public ConditionTaskTrialStatus_DirectConverter() {
		}
	
		/// <summary>
		/// Explicit fsIAotConverter member returning this instance's version info.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get {
				return _versionInfo;
			}
		}
	
		/// <summary>
		/// The null check means the constructor runs only on the first read; later reads reuse the
		/// same object.
		/// </summary>
		private static ConditionTaskTrialStatus defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new ConditionTaskTrialStatus();
				}
				return _defaultModel;
			}
		}
		protected override fsResult DoSerialize(ConditionTaskTrialStatus model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;
			var defaultValue = defaultModel;
	
			// m_status is passed as the whole BBParameter object, next to the default instance's
			// BBParameter for the same field.
			result += this.SerializeMember<NodeCanvas.Framework.BBParameter<Trial.StatusType>>(serialized, null, "m_status", model.m_status, defaultValue.m_status, false);
			// Each fsResult is added into result, so a failing call does not skip later members.
			result += this.SerializeMember<System.Boolean>(serialized, null, "_invert", model._invert, defaultValue._invert, false);
			result += this.SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, defaultValue._isActive, false);
			result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultValue.overrideAgent, false);
			
			return result;
		}
	
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskTrialStatus model) {
			fsResult result = fsResult.Success;
	
			// DeserializeMember cannot read an out argument, so the value copied from the model
			// into ___m_status is not an input; the field is set to whatever the call assigns.
			NodeCanvas.Framework.BBParameter<Trial.StatusType> ___m_status = model.m_status;
			result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<Trial.StatusType>>(data, null, "m_status", out ___m_status);
			model.m_status = ___m_status;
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
		/// Always returns a distinct new object; data and storageType are unused.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new ConditionTaskTrialStatus();
		}
	}
	
}
