/*
 * Base for card add-ons. The static Attach takes an instance from the prefab's pool, parents it to
 * the card and records the card. Detach runs the subclass hook, then destroys the object.
 */
using UnityEngine;

public abstract class CardAttachment : MonoBehaviour
{
	private Card m_card;

	public Card Card => m_card;

	public static T Attach<T>(T a_prefab, Card a_card) where T : CardAttachment
	{
		Pool pool = PoolManager.Instance[a_prefab];
		T t = pool.Get(a_card.transform) as T;
		t.Attach(a_card);
		return t;
	}

	public static void Detach(CardAttachment a_cardBrief)
	{
		a_cardBrief.Detach();
		ObjectUtils.Destroy(a_cardBrief.gameObject);
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void Update()
	{
	}

	protected virtual void Attach(Card a_card)
	{
		m_card = a_card;
	}

	protected virtual void Detach()
	{
	}
}
