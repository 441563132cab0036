using UnityEngine;

/// <summary>
/// This class is attached to an AI GameObject, and provides a link to a
/// CreatureRef asset.
/// </summary>
public class Creature : MonoBehaviour
{
	public CreatureType CreatureType
	{
		get { return Ref.CreatureType; }
	}

	private CreatureRef Ref
	{
		// Requires an AI component on the same GameObject; every read calls GetComponent again.
		get { return gameObject.GetComponent<AI>().Ref.CreatureRef; }
	}
}
