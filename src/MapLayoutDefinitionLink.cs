/*
 * Serializable reference to a MapLayoutDefinition that resolves through the map layout definitions
 * library held by AssetManager.
 */
using System;
using UnityEngine;

[Serializable]
public class MapLayoutDefinitionLink : AssetLink<MapLayoutDefinition> {
	public MapLayoutDefinitionLink() { }
	public MapLayoutDefinitionLink(MapLayoutDefinition a_mapLayoutDefinition) { Set(a_mapLayoutDefinition); }
	public override Type Type { get { return typeof(MapLayoutDefinition); } }
	public override IAssetQuery<MapLayoutDefinition> AssetLibrary { get { return AssetManager.Instance.MapLayoutDefinitions; } }
}
