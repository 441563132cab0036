/*
 * While a Map instance is present, a map layout slot is written as its index in the current map's
 * Slots list. Reading an integer restores the slot at that index in the loaded layout. All other
 * cases fall back to the base Unity object converter.
 */
using System;

namespace ParadoxNotion.Serialization
{
    public class fsMapLayoutSlot : fsUnityObjectConverter
    {
        public override bool CanProcess(Type type)
        {
            return ReflectionTools.RTIsAssignableFrom(typeof(MapLayoutSlot), type);
        }

        public override FullSerializer.fsResult TrySerialize(object instance, out FullSerializer.fsData serialized, Type storageType)
        {
            if (Map.Instance)
            {
                var slot = (MapLayoutSlot)instance;
                // IndexOf gives -1 for a slot not in the list. On reading, -1 fails the range
                // check, so the instance stays as it was and Success is still returned.
                var index = Map.Instance.MapLayout.Slots.IndexOf(slot);
                serialized = new FullSerializer.fsData(index);
                return FullSerializer.fsResult.Success;
            }

            return base.TrySerialize(instance, out serialized, storageType);
        }

        public override FullSerializer.fsResult TryDeserialize(FullSerializer.fsData storage, ref object instance, Type storageType)
        {
            if(storage.IsInt64)
            {
                var currentMap = Map.Instance;
                if (!ReferenceEquals(currentMap, null) && !ReferenceEquals(currentMap.MapLayout, null))
                {
                    var slotList = currentMap.MapLayout.Slots;
                    var index = (int)storage.AsInt64;
                    if(index >= 0 && index < slotList.Count)
                    {
                        instance = slotList[index];
                    }
                }

                return FullSerializer.fsResult.Success;
            }

            return base.TryDeserialize(storage, ref instance, storageType);
        }
    }


}
