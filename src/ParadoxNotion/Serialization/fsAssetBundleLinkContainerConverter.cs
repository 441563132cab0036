/*
 * Stores an AssetBundleLinkContainer as a bare string of its AssetBundleLink and rebuilds a
 * container from that string; any non-string data fails. The virtual CreateLink lets subclasses
 * read into a derived container type.
 */
using System;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization
{
	public class fsAssetBundleLinkContainerConverter : fsDirectConverter
	{
		public override Type ModelType { get { return typeof(AssetBundleLinkContainer); } }

		/// <summary>
		/// Cycle and inheritance support are declined for this plain-string form.
		/// </summary>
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
			AssetBundleLinkContainer link = instance as AssetBundleLinkContainer;
			// A null or mismatched instance is written as an empty string.
			serialized = new fsData(link == null ? string.Empty : link.AssetBundleLink);

			return fsResult.Success;
		}

		public override fsResult TryDeserialize(fsData storage, ref object instance, Type storageType)
		{
			if (storage.IsString)
			{
				AssetBundleLinkContainer link = CreateLink();
				link.AssetBundleLink = storage.AsString;
				instance = link;
				
				return fsResult.Success;
			}
			else
			{
				// Numbers, dictionaries and other non-string data end here.
				return fsResult.Fail("An AssetBundleLinkContainer has not been deserialized");
			}
		}

		public override object CreateInstance(fsData data, Type storageType)
		{
			// Returns null because TryDeserialize creates the instance itself.
			return null;
		}

		protected virtual AssetBundleLinkContainer CreateLink()
		{
			return new AssetBundleLinkContainer();
		}
	}
}
