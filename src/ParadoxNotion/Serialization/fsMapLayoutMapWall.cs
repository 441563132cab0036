/*
 * Serializes map walls by position instead of by object reference. While a Map instance is
 * present, a wall is written as a two-item list of its index and its direction as an integer.
 * Reading such a list looks the wall up again in the current map layout. All other cases go
 * through the Unity object converter in the base class.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization
{
    public class fsMapLayoutMapWall : fsUnityObjectConverter
    {
        public override bool CanProcess(Type type)
        {
            return ReflectionTools.RTIsAssignableFrom(typeof(MapLayoutMapWall), type);
        }

        public override FullSerializer.fsResult TrySerialize(object instance, out FullSerializer.fsData serialized, Type storageType)
        {
            if (Map.Instance)
            {
                var wall = (MapLayoutMapWall)instance;
                var pair = new List<FullSerializer.fsData>();
                pair.Add(new FullSerializer.fsData(wall.Index));
                pair.Add(new FullSerializer.fsData((int)wall.Direction));
                serialized = new FullSerializer.fsData(pair);
                return FullSerializer.fsResult.Success;
            }

            return base.TrySerialize(instance, out serialized, storageType);
        }

        public override FullSerializer.fsResult TryDeserialize(FullSerializer.fsData storage, ref object instance, Type storageType)
        {
            if (storage.IsList)
            {
                var currentMap = Map.Instance;
                if (!ReferenceEquals(currentMap, null) && !ReferenceEquals(currentMap.MapLayout, null))
                {
                    var list = storage.AsList;
                    var index = (int)list[0].AsInt64;
                    var direction = (int)list[1].AsInt64;
                    // Direction 0 selects HorizontalWalls and any other value selects
                    // VerticalWalls; for example [3, 1] resolves to VerticalWalls[3].
                    var wallList = direction == 0 ? currentMap.MapLayout.HorizontalWalls : currentMap.MapLayout.VerticalWalls;
                    if (index >= 0 && index < wallList.Count)
                    {
                        instance = wallList[index];
                    }
                }

                // Success is reported even when no map or layout is loaded or the index is out of
                // range; in those cases instance is left unchanged.
                return FullSerializer.fsResult.Success;
            }

            return base.TryDeserialize(storage, ref instance, storageType);
        }
    }


}
