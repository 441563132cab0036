using UnityEngine;

// An NGUI tween of the intensity of the light on its game object, from one value to another.
[RequireComponent(typeof(Light))]
public class TweenLightIntensity : UITweener
{
	public float from = 0f;
	public float to = 1f;

	private Light m_light;

	protected override void OnUpdate(float a_factor, bool a_isFinished)
	{
		// The light is fetched on first use. RequireComponent ensures it exists.
		if (m_light == null)
		{
			m_light = GetComponent<Light>();
		}
		// With from 0, to 2 and a_factor 0.5, intensity is 1.
		m_light.intensity = Mathf.Lerp(from, to, a_factor);
	}
}
