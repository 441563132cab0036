/*
 * Converts ConditionTaskThiefData.CheckInt, a type nested in ConditionTaskThiefData, to and from
 * the serializer's dictionary. It stores exactly two members: checkType, a
 * ParadoxNotion.CompareMethod, and compareTo, a BBParameter<int>. Unlike the task converters in
 * this set it has no _invert, _node, _isActive or overrideAgent keys, and serialization and
 * deserialization handle the same two keys.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class ConditionTaskThiefData_CheckInt_DirectConverter : fsDirectConverter<ConditionTaskThiefData.CheckInt>, fsIAotConverter {
		/// <summary>
		/// Static default shared by every converter of this type, created on first read.
		/// </summary>
		private static ConditionTaskThiefData.CheckInt _defaultModel;
		/// <summary>
		/// StorageType writes int where the code uses System.Int32; both name the same type.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
         IsConstructorPublic = true
         , Members = new [] {
            new fsAotVersionInfo.Member() {
               MemberName = "checkType"
               , JsonName = "checkType"
               , StorageType = "ParadoxNotion.CompareMethod"
               
            }
            , new fsAotVersionInfo.Member() {
               MemberName = "compareTo"
               , JsonName = "compareTo"
               , StorageType = "NodeCanvas.Framework.BBParameter<int>"
               
            }
         }
      };
	
		public ConditionTaskThiefData_CheckInt_DirectConverter() {
		}
	
		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get {
				return _versionInfo;
			}
		}
	
		/// <summary>
		/// Constructs the default once, then returns the cached object on every read.
		/// </summary>
		private static ConditionTaskThiefData.CheckInt defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new ConditionTaskThiefData.CheckInt();
				}
				return _defaultModel;
			}
		}
		/// <summary>
		/// Both members are written under keys equal to their field names, matching JsonName above,
		/// and their results are summed into result.
		/// </summary>
		protected override fsResult DoSerialize(ConditionTaskThiefData.CheckInt model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;
			var defaultValue = defaultModel;
	
			result += this.SerializeMember<ParadoxNotion.CompareMethod>(serialized, null, "checkType", model.checkType, defaultValue.checkType, false);
			result += this.SerializeMember<NodeCanvas.Framework.BBParameter<System.Int32>>(serialized, null, "compareTo", model.compareTo, defaultValue.compareTo, false);
			
			return result;
		}
	
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskThiefData.CheckInt model) {
			fsResult result = fsResult.Success;
	
			// The out argument hides the seeded local from DeserializeMember, so checkType gets
			// whatever the call assigns.
			ParadoxNotion.CompareMethod ___checkType = model.checkType;
			result += this.DeserializeMember<ParadoxNotion.CompareMethod>(data, null, "checkType", out ___checkType);
			model.checkType = ___checkType;
			NodeCanvas.Framework.BBParameter<System.Int32> ___compareTo = model.compareTo;
			result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<System.Int32>>(data, null, "compareTo", out ___compareTo);
			model.compareTo = ___compareTo;
			return result;
		}
	
		/// <summary>
		/// Returns a new CheckInt regardless of data or storageType.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new ConditionTaskThiefData.CheckInt();
		}
	}
	
}
