using System.Collections;
using UnityEngine;

// The light that casts the challenge map's lighting cookie (the lit regions of the board). Changing the cookie
// with a blend fades the light out, swaps the cookie, and fades the light back to the intensity it had.
public class MapBoardCookieManager : MonoBehaviour
{
	[SerializeField]
	private Light m_light;

	private Coroutine m_blend;
	// The intensity the light fades back to.
	private float m_intensity;

	public Light Light
	{
		get { return m_light; }
	}

	public void SetCookie(Texture2D a_cookie)
	{
		StopBlend();
		m_light.cookie = a_cookie;
	}

	public void BlendToCookie(Texture2D a_cookie, float a_time)
	{
		// Coroutines cannot start on an inactive object, so in that case, or for a non-positive
		// time, the cookie swaps at once.
		if (a_time <= 0f || !isActiveAndEnabled)
		{
			SetCookie(a_cookie);
			return;
		}

		StopBlend();
		// StopBlend runs first so an interrupted fade puts the intensity back before it is
		// captured here. Capturing mid-fade would make the dimmed value the new target.
		m_intensity = m_light.intensity;
		m_blend = StartCoroutine(Blend(a_cookie, a_time));
	}

	private void StopBlend()
	{
		if (m_blend != null)
		{
			StopCoroutine(m_blend);
			m_blend = null;
			m_light.intensity = m_intensity;
		}
	}

	private IEnumerator Blend(Texture2D a_cookie, float a_time)
	{
		float half = a_time * 0.5f;

		for (float t = 0f; t < half; t += Time.deltaTime)
		{
			m_light.intensity = Mathf.Lerp(m_intensity, 0f, t / half);
			yield return null;
		}

		m_light.cookie = a_cookie;

		for (float t = 0f; t < half; t += Time.deltaTime)
		{
			m_light.intensity = Mathf.Lerp(0f, m_intensity, t / half);
			yield return null;
		}

		m_light.intensity = m_intensity;
		m_blend = null;
	}
}
