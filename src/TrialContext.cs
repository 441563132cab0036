/*
 * Base for trial contexts; binds its parameter fields to the blackboard on the same object.
 */
using UnityEngine;

public abstract class TrialContext : MonoBehaviour
{
	public void UpdateBBFields()
	{
		NodeCanvas.Framework.BBParameter.SetBBFields(this, GetComponent<NodeCanvas.Framework.IBlackboard>());
	}
}
