/*
 * Handles a NodeCanvas Variable of SpiceLink for the serializer by copying four fields to and from
 * dictionary entries of the same names. Writing goes field by field, passing each current value
 * together with the corresponding value of a shared static Variable created on demand. Reading
 * starts from the blank Variable returned by CreateInstance and assigns `_value`, `_propertyPath`,
 * `_name` and `_nonEditable` in that order. Every member outcome is folded into a single fsResult
 * in both directions.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class NodeCanvas_Framework_Variable_SpiceLink__DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<global::SpiceLink>>, fsIAotConverter
	{
		private static NodeCanvas.Framework.Variable<global::SpiceLink> _defaultModel;
		/// <summary>
		/// Instance-level member table returned only via the explicit interface property. Each
		/// entry lists the field name, its JSON key and its storage type.
		/// </summary>
		fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
		{
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member() {MemberName = "_value", JsonName = "_value", StorageType = "SpiceLink"}, new fsAotVersionInfo.Member() {MemberName = "_propertyPath", JsonName = "_propertyPath", StorageType = "string"}, new fsAotVersionInfo.Member() {MemberName = "_name", JsonName = "_name", StorageType = "string"}, new fsAotVersionInfo.Member() {MemberName = "_nonEditable", JsonName = "_nonEditable", StorageType = "bool"}},
		};
		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get {
				 return _versionInfo;
			}
		}

		/// <summary>
		/// First use allocates the static default Variable; after that, every converter instance
		/// reads the same object here.
		/// </summary>
		private static NodeCanvas.Framework.Variable<global::SpiceLink> defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new NodeCanvas.Framework.Variable<global::SpiceLink>();
				}
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<global::SpiceLink> model, System.Collections.Generic.Dictionary<string, fsData> serialized)
		{
			// Combines all four member results with +=, so no member is skipped when an earlier
			// one fails.
			fsResult success = fsResult.Success;
			NodeCanvas.Framework.Variable<global::SpiceLink> unpooledOld_ = defaultModel;
			// Only the `_value` call passes true at the end; `_propertyPath`, `_name` and
			// `_nonEditable` pass false.
			success += SerializeMember<global::SpiceLink>(serialized, null, "_value", model._value, unpooledOld_._value, true);
			success += SerializeMember<string>(serialized, null, "_propertyPath", model._propertyPath, unpooledOld_._propertyPath, false);
			success += SerializeMember<string>(serialized, null, "_name", model._name, unpooledOld_._name, false);
			success += SerializeMember<bool>(serialized, null, "_nonEditable", model._nonEditable, unpooledOld_._nonEditable, false);
			return success;
		}

		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<global::SpiceLink> model)
		{
			// Each field is set from its out value as soon as its call returns, without checking
			// that call's result. For instance, a bad `_name` entry still lets `_nonEditable` be
			// read and assigned.
			fsResult success = fsResult.Success;
			global::SpiceLink tmp__value = model._value;
			success += DeserializeMember<global::SpiceLink>(data, null, "_value", out tmp__value);
			model._value = tmp__value;
			string tmp__propertyPath = model._propertyPath;
			success += DeserializeMember<string>(data, null, "_propertyPath", out tmp__propertyPath);
			model._propertyPath = tmp__propertyPath;
			string tmp__name = model._name;
			success += DeserializeMember<string>(data, null, "_name", out tmp__name);
			model._name = tmp__name;
			bool tmp__nonEditable = model._nonEditable;
			success += DeserializeMember<bool>(data, null, "_nonEditable", out tmp__nonEditable);
			model._nonEditable = tmp__nonEditable;
			return success;
		}

		/// <summary>
		/// Always constructs a new Variable; data and storageType are ignored.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType)
		{
			return new NodeCanvas.Framework.Variable<global::SpiceLink>();
		}
	}
}
