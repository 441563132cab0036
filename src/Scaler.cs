/*
 * Pulses the local scale between m_from and m_to using a sine wave at m_frequency.
 */
using UnityEngine;

public class Scaler : MonoBehaviour
{
	[SerializeField]
	private Vector3 m_from = new Vector3(0.9f, 0.9f, 0.9f);

	[SerializeField]
	private Vector3 m_to = new Vector3(1.1f, 1.1f, 1.1f);

	[SerializeField]
	private float m_frequency = 10f;

	private void Update()
	{
		// Vector3.Lerp clamps t to 0..1, so during the sine's negative half the scale holds at
		// m_from.
		float t = Mathf.Sin(Time.time * this.m_frequency);
		base.transform.localScale = Vector3.Lerp(this.m_from, this.m_to, t);
	}
}
