/*
 * Extends the shared asset link conversion for SpiceLink values by also storing an instance id
 * under the "instanceid" key. The id is written after the base serialization and read back after
 * the base conversion has built the link.
 */
using System;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization
{
    public class fsSpiceLinkConverter : fsAssetLinkConverter
    {
        public override Type ModelType { get { return typeof(SpiceLink); } }

        public override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
        {
            // The instance id goes into the dictionary that the base call produced, and only for
            // links that are not null.
            base.TrySerialize(instance, out serialized, storageType);

            var spice = instance as SpiceLink;
            if(!spice.IsNull)
            {
                serialized.AsDictionary["instanceid"] = new fsData(spice.InstanceId);
            }

            return fsResult.Success;
        }

        public override fsResult TryDeserialize(fsData storage, ref object instance, Type storageType)
        {
            var result = base.TryDeserialize(storage, ref instance, storageType);
            if(result.Succeeded)
            {
                var spice = instance as SpiceLink;
                fsData instanceIdValue;
                // If the key is missing, InstanceId keeps whatever value the base conversion gave
                // it.
                if(storage.IsDictionary && storage.AsDictionary.TryGetValue("instanceid", out instanceIdValue))
                {
                    spice.InstanceId = instanceIdValue.AsString;
                }
            }

            return result;
        }

        protected override AssetLink CreateLink()
        {
            return new SpiceLink();
        }
    }
}
