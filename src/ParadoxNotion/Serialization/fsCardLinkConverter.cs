/*
 * Extends the shared asset-link dictionary with an "instanceid" entry for CardLink, written after
 * the base entries and read only after the base has built the link.
 */
using System;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization
{
	public class fsCardLinkConverter : fsAssetLinkConverter
	{
		public override Type ModelType { get { return typeof(CardLink); } }

		public override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
		{
			// The base always reports success, so its result is not checked.
			base.TrySerialize(instance, out serialized, storageType);
			CardLink link = instance as CardLink;
			// Null links get no instanceid, matching the empty dictionary the base writes.
			if (!link.IsNull)
			{
				serialized.AsDictionary["instanceid"] = new fsData(link.InstanceId);
			}
			return fsResult.Success;
		}

		public override fsResult TryDeserialize(fsData storage, ref object instance, Type storageType)
		{
			// The base creates the CardLink through CreateLink and fills id and guid.
			fsResult result = base.TryDeserialize(storage, ref instance, storageType);
			if (result.Succeeded)
			{
				CardLink stringLink = instance as CardLink;
				if (storage.IsDictionary)
				{
					fsData instanceIdData;
					// A missing instanceid leaves the link's default.
					if (storage.AsDictionary.TryGetValue("instanceid", out instanceIdData))
					{
						stringLink.InstanceId = instanceIdData.AsString;
					}
				}
			}
			return result;
		}

		protected override AssetLink CreateLink()
		{
			return new CardLink();
		}
	}
}
