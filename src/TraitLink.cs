/*
 * Serializable link to a trait asset, resolved through the asset manager's trait library.
 */
using System;

[Serializable]
public class TraitLink : AssetLink<Trait>
{
	public override Type Type => typeof(Trait);
	public override IAssetQuery<Trait> AssetLibrary => AssetManager.Instance.Traits;
}
