using System;
using UnityEngine;

/// <summary>
/// References a <see cref="CreatureRef"/> asset.
/// </summary>
[Serializable]
public class CreatureRefLink : AssetLink<CreatureRef>
{
	/// <inheritdoc />
	public override Type Type
	{
		get { return typeof(CreatureRef); }
	}

	/// <inheritdoc />
	public override IAssetQuery<CreatureRef> AssetLibrary
	{
		// Resolved through the AssetManager singleton, so that instance must exist before any
		// lookup.
		get { return AssetManager.Instance.CreatureRefs; }
	}
}
