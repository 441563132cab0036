/*
 * Builds a card copy for a cutscene under this object; Play restarts the attached Animation and
 * fires named card effects after a delay, and OnDestroy removes the copy from its container's list
 * and destroys it.
 */
using UnityEngine;

public class CutsceneCard : MonoBehaviour
{
	[SerializeField]
	private Card m_card = null;
	[SerializeField]
	private string[] m_triggerEffects = null;

	[SerializeField]
	private float m_triggerEffectsDelay = 7.0f;

	private Card m_cardInstance = null;

	private void OnDestroy()
	{
		if ( m_cardInstance != null )
		{
			if ( m_cardInstance.Container != null )
			{
				m_cardInstance.Container.Cards.Remove( m_cardInstance );
			}

			Destroy( m_cardInstance.gameObject );
		}
	}

	public void Init()
	{
		// Created in the deck manager's display container, then reparented here and turned 180
		// degrees about Y and Z.
		m_cardInstance = ( Card.Create( m_card.CardData, DeckManager.Instance.DisplayContainer, true ) );
		m_cardInstance.transform.SetParent( transform );
		m_cardInstance.transform.localScale = Vector3.one;
		m_cardInstance.transform.localPosition = Vector3.zero;
		m_cardInstance.transform.localRotation = Quaternion.Euler( 0.0f, 180.0f, 180.0f );
	}

	public void Play()
	{
		Animation playerAnimation = GetComponent<Animation>();
		if ( playerAnimation != null)
		{
			playerAnimation.Stop();
			playerAnimation.Play();
		}
		// Cancelling first drops a pending trigger from an earlier Play, so the effects fire once,
		// m_triggerEffectsDelay seconds after the latest call.
		CancelInvoke();
		Invoke( "TriggerEffects", m_triggerEffectsDelay );
	}

	/// <summary>
	/// Requires Init to have run, since each effect is sent to m_cardInstance.
	/// </summary>
	private void TriggerEffects()
	{
		for ( int i = 0; i < m_triggerEffects.Length; i++ )
		{
			m_cardInstance.TriggerEffect( m_triggerEffects[ i ] );
		}
	}
}
