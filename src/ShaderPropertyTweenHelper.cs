/*
 * On Start, passes the target value, duration and delay to LerpToValue on a ShaderPropertyTween on
 * the same object, doing nothing if there is none.
 */
using UnityEngine;

public class ShaderPropertyTweenHelper : MonoBehaviour
{
	[SerializeField]
	private float m_delay = 0.0f;
	[SerializeField]
	private float m_targetValue = 1.0f;
	[SerializeField]
	private float m_duration = 1.0f;

	private void Start()
	{
		ShaderPropertyTween tween = GetComponent<ShaderPropertyTween>();
		if ( tween != null )
		{
			tween.LerpToValue( m_targetValue, m_duration, m_delay, null );
		}
	}
}
