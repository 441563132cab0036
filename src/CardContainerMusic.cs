/*
 * Pushes this container's SoundSet onto the MusicManager when a card arrives. It pops that
 * SoundSet once the last card is removed, so the music plays only while the container holds cards.
 */
using UnityEngine;

[RequireComponent(typeof(CardContainer))]
public class CardContainerMusic : MonoBehaviour 
{
	//-------------------------------------------------------	
	[SerializeField] private SoundSet m_music = null;

    //-------------------------------------------------------	
    private CardContainer m_container;

	//-------------------------------------------------------
	private void Awake()
	{
		m_container = GetComponent<CardContainer>();
		m_container.CardArrivedEvent += OnCardArrived;
		m_container.CardRemovedEvent += OnCardRemoved;
	}

	//-------------------------------------------------------
	private void OnCardArrived(Card a_card)
	{
		var manager = MusicManager.Instance;
		// The push is skipped while this music is already current, so repeated arrivals do not
		// stack it again.
		if (manager.CurrentMusic != m_music)
		{
			manager.Push(m_music);
		}
	}

	//-------------------------------------------------------
	private void OnCardRemoved(Card a_card)
	{
		if (m_container.Cards.Count == 0)
		{
			MusicManager.Instance.Pop(m_music);
		}
	}
}
