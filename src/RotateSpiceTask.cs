/*
 * Each execution takes the spice agent and builds a target rotation in the way m_rotationMethod
 * chooses. It hands that rotation to RotateTo and ends at once, whether or not anything turned.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

// Turns a spice to face a direction, a grid vector, or another map slot.
[Category("Spice")]
[Name("Rotate Spice")]
public class RotateSpiceTask : BaseSpiceTask
{
	public enum RotationMethod
	{
		Direction,
		Vector,
		Slot,
	}

	[SerializeField, HideInInspector]
	public BBParameter<RotationMethod> m_rotationMethod = new BBParameter<RotationMethod>();

	[SerializeField, HideInInspector]
	public BBParameter<Spice.Direction> m_rotation = new BBParameter<Spice.Direction>(Spice.Direction.Up);

	[SerializeField, HideInInspector]
	public BBParameter<Vector2> m_vec2 = new BBParameter<Vector2>();

	[SerializeField, HideInInspector]
	public BBParameter<MapLayoutSlot> m_mapLayoutSlot = new BBParameter<MapLayoutSlot>();

	protected override string info
	{
		get { return string.Format("Rotate {0} by {1}", agentInfo, m_rotationMethod); }
	}

	protected override void OnExecute()
	{
		Spice spice = SpiceAgent;
		if (spice != null)
		{
			switch (m_rotationMethod.value)
			{
				case RotationMethod.Direction:
					spice.RotateTo(Spice.GetRotation(m_rotation.value));
					break;
				case RotationMethod.Vector:
					RotateAlong(spice, m_vec2.value);
					break;
				case RotationMethod.Slot:
					// Slot mode needs both slots. The vector runs from the spice's own grid
					// position to the target: target (3,5) minus own (1,5) gives (2,0), which
					// faces along +x.
					if (m_mapLayoutSlot.value != null && spice.Slot != null)
					{
						RotateAlong(spice, m_mapLayoutSlot.value.GridPosition - spice.Slot.GridPosition);
					}
					break;
			}
		}
		EndAction();
	}

	// Faces along a grid vector: the grid's y runs along the map's forward axis.
	private static void RotateAlong(Spice a_spice, Vector2 a_gridVector)
	{
		// A zero vector has no direction, for example when the target is the spice's own slot, so
		// the spice keeps its rotation.
		if (a_gridVector != Vector2.zero)
		{
			a_spice.RotateTo(Quaternion.LookRotation(new Vector3(a_gridVector.x, 0f, a_gridVector.y)));
		}
	}
}
