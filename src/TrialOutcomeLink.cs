/*
 * Serializable link to a trial outcome asset, resolved through the asset manager's trial outcome
 * library.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Serializable]
public class TrialOutcomeLink : AssetLink<TrialOutcome>
{
	public override Type Type
	{
		get { return typeof(TrialOutcome); }
	}

	public override IAssetQuery<TrialOutcome> AssetLibrary
	{
		get { return AssetManager.Instance.TrialOutcomes; }
	}
}
