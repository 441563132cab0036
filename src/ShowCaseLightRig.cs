/*
 * Fades the child lights between off and their authored brightness. Awake records each light's
 * starting intensity as its target. Hide stops any fade and zeroes every light, and Show restarts
 * a fade from zero up to each target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ShowCaseLightRig : MonoBehaviour
{
	/*************
	 * VARIABLES *
	 *************/
	private Light[] m_lights;
	private float[] m_lightIntensity;

	[SerializeField] private float m_tweenTime = 0.3f;



	/*****************
	 * INITIALISATON *
	 *****************/
	void Awake()
	{
		m_lights = GetComponentsInChildren<Light>();
		m_lightIntensity = new float[m_lights.Length];
		for ( int i = 0; i < m_lights.Length; i++ )
		{
			m_lightIntensity[i] = m_lights[i].intensity;
		}
	}



	/**************
	 * PUBLIC API *
	 **************/
    public void Hide()
    {
        StopAllCoroutines();
        for ( int i = 0; i < m_lights.Length; i++ )
        {
            m_lights[i].intensity = 0;
        }
    }

    public void Show()
    {
        StopAllCoroutines();
        StartCoroutine( TweenLights() );
    }


    
    private IEnumerator TweenLights()
    {
        if ( m_tweenTime > 0f )
        {
            float startTime = Time.time;
            float percent = 0;
            while ( percent < 1f )
            {
                // Progress is the time since the start divided by m_tweenTime, clamped to 0..1.
                // With m_tweenTime 0.3, each light sits at half its target after 0.15 seconds.
                percent = Mathf.Clamp01( ( Time.time - startTime ) / m_tweenTime );

                for ( int i = 0; i < m_lights.Length; i++ )
                {
                    m_lights[i].intensity = Mathf.Lerp( 0, m_lightIntensity[i], percent );
                }
                yield return null;
            }
        }
        // Sets the exact targets after the fade. When m_tweenTime is zero or less, this is the
        // whole effect.
        for ( int i = 0; i < m_lights.Length; i++ )
        {
            m_lights[i].intensity = m_lightIntensity[i];
        }
    }
}
