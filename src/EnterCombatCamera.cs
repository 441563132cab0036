using UnityEngine;

// The card-table camera that carries the view into a combat (or the camp map): its interpolator moves it
// onto the card container the way in starts from.
public class EnterCombatCamera : FixedCamera
{
	[SerializeField] private CameraInterpolator m_interpolator;

	/// <summary>
	/// Read-only access; the interpolator itself is assigned in the inspector.
	/// </summary>
	public CameraInterpolator Interpolator { get { return m_interpolator; } }
}
