/*
 * Abstract base that writes an AssetLink as a dictionary with "id" and "assetguid" entries and
 * reads such a dictionary back into a link made by the subclass's CreateLink. Writing also
 * registers the link with a SerializationContext when the serializer carries one.
 */
using System;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization
{
	public abstract class fsAssetLinkConverter : fsDirectConverter
	{
		public override bool RequestCycleSupport(Type storageType)
		{
			return false;
		}

		public override bool RequestInheritanceSupport(Type storageType)
		{
			return false;
		}

		public override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
		{
			serialized = fsData.CreateDictionary();
			AssetLink link = instance as AssetLink;
			// A null link is written as an empty dictionary but is still registered below.
			if (!link.IsNull)
			{
				serialized.AsDictionary["id"] = new fsData(link.Id);
				serialized.AsDictionary["assetguid"] = new fsData(link.AssetGuid);
			}

			SerializationContext context = Serializer.Context.Get<SerializationContext>();
			if (context != null)
			{
				context.AddReference(link);
			}
		
			return fsResult.Success;
		}

		public override fsResult TryDeserialize(fsData storage, ref object instance, Type storageType)
		{
			if (storage.IsDictionary)
			{
				AssetLink link = CreateLink();
				instance = link;

				{
					fsData idData;
					// A missing id leaves the new link's default Id.
					if (storage.AsDictionary.TryGetValue("id", out idData))
					{
						link.Id = idData.AsString;
					}
				}

				{
					fsData assetGuidData;
					if (storage.AsDictionary.TryGetValue("assetguid", out assetGuidData))
					{
						link.AssetGuid = assetGuidData.AsString;
					}
					else
					{
						// A missing guid becomes Guid.Empty in "N" format, digits without hyphens.
						link.AssetGuid = Guid.Empty.ToString("N");
					}
				}

				return fsResult.Success;
			}
			else
			{
				// Any non-dictionary data fails.
				return fsResult.Fail("An AssetLink has not been deserialized");
			}
		}

		public override object CreateInstance(fsData data, Type storageType)
		{
			// Returns null because TryDeserialize creates the instance itself.
			return null;
		}

		protected abstract AssetLink CreateLink();
	}
}
