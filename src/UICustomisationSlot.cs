/*
 * One customisation stack on screen, linking a card type to its card container and selectable. It
 * records the container's top card as the selection when NextCard is called. It slides a child
 * TweenPosition forward or back as its selectable is hovered.
 */
using UnityEngine;

public class UICustomisationSlot : MonoBehaviour
{
	[SerializeField]
	private CustomisationCard.CustomisationType m_cardType;

	[SerializeField]
	private CardContainer m_container;

	[SerializeField]
	private UISelectable m_selectable;

	[SerializeField]
	private UISelectable m_layoutController;

	[SerializeField]
	private UIInventoryExpandLayout m_expandedLayoutPrefab;

	[SerializeField]
	private StringLink m_promptText;

	private CustomisationCard m_currentSelectedCard;

	public UISelectable Selectable
	{
		get
		{
			return m_selectable;
		}
	}

	public CardContainer Container
	{
		get
		{
			return m_container;
		}
	}

	public CustomisationCard SelectedCard
	{
		get
		{
			return m_currentSelectedCard;
		}
	}

	public UISelectable LayoutController
	{
		get
		{
			return m_layoutController;
		}
	}

	public UIInventoryExpandLayout ExpandedLayout
	{
		get
		{
			return Container.Layout as UIInventoryExpandLayout;
		}
	}

	public StringLink PromptText
	{
		get
		{
			return m_promptText;
		}
	}

	public CustomisationCard.CustomisationType CardType
	{
		get
		{
			return m_cardType;
		}
	}

	/// <summary>
	/// The selection changes only through this call and is null when the top card is not a
	/// CustomisationCard.
	/// </summary>
	public CustomisationCard NextCard()
	{
		m_currentSelectedCard = m_container.TopCard as CustomisationCard;
		return m_currentSelectedCard;
	}

	private void Awake()
	{
		Selectable.OnHoverEvent += OnHover;
	}

	private void OnDestroy()
	{
		Selectable.OnHoverEvent -= OnHover;
	}

	/// <summary>
	/// Ignores hover events from other selectables. The TweenPosition is looked up on every hover,
	/// so a child must carry one.
	/// </summary>
	private void OnHover(UISelectable a_selectable, bool a_hover)
	{
		if (a_selectable == Selectable)
		{
			TweenPosition componentInChildren = GetComponentInChildren<TweenPosition>();
			if (a_hover)
			{
				componentInChildren.PlayForward();
			}
			else
			{
				componentInChildren.PlayReverse();
			}
		}
	}
}
