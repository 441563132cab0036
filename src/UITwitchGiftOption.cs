/*
 * Shows one Twitch vote option for a gift as a card with a name, a type badge and a vote
 * percentage. Assigning VoteOption fills every static part at once: it picks the icon by the
 * gift's keyword, then styles the badge as gain, pain or other depending on whether a card is
 * attached. It ends by calling Set(0, 0), so a freshly assigned option reads "-" until real vote
 * counts arrive through Set.
 */
using System;
using System.Linq;
using UnityEngine;

public class UITwitchGiftOption : MonoBehaviour
{
	/// <summary>
	/// Serialized pair, edited in the inspector, that maps a gift keyword to the sprite name used
	/// for the type icon.
	/// </summary>
	[Serializable]
	public class KeywordSprite
	{
		public Keyword Keyword;
		public string Sprite;
	}

	[SerializeField]
	private UILabel m_name;
	[SerializeField]
	private UILabel m_votes;
	[SerializeField]
	private UILabel m_typeLabel;
	[SerializeField]
	private UISprite m_typeBackground;
	[SerializeField]
	private UISprite m_typeIcon;
	[SerializeField]
	private KeywordSprite[] m_typeIconKeywordSprites;
	[SerializeField]
	private string m_typeBackgroundGainSprite = "gui_twitch_banner_gain";
	[SerializeField]
	private string m_typeBackgroundPainSprite = "gui_twitch_banner_pain";
	[SerializeField]
	private string m_typeBackgroundOtherSprite = "gui_twitch_banner_other";
	[SerializeField]
	private Color m_typeBackgroundGainColor = Color.white;
	[SerializeField]
	private Color m_typeBackgroundPainColor = Color.white;
	[SerializeField]
	private Color m_typeBackgroundOtherColor = Color.yellow;
	[SerializeField]
	private Color m_typeGainColor = Color.green;
	[SerializeField]
	private Color m_typePainColor = Color.red;
	[SerializeField]
	private Color m_typeOtherColor = Color.yellow;

	public TwitchManager.VoteOption VoteOption
	{
		set
		{
			m_name.text = value.Id;
			// The cast assumes Data holds a TwitchGiftHandler.Option, since its Keyword, Amount
			// and Command are read below.
			var giftOption = value.Data as TwitchGiftHandler.Option;
			// First throws InvalidOperationException if no configured KeywordSprite matches the
			// keyword, so each keyword a gift can carry needs an entry.
			m_typeIcon.spriteName = m_typeIconKeywordSprites.First((KeywordSprite s) => s.Keyword == giftOption.Keyword).Sprite;
			if (value.Card != null)
			{
				// Mathf.Sign returns 1 for zero, so an Amount of 0 shows "+0", while -3 shows
				// "-3".
				m_typeLabel.text = Mathf.Sign((float) giftOption.Amount) <= 0 ? "-" : "+";
				m_typeLabel.text += Mathf.Abs(giftOption.Amount).ToString();
				switch (value.Card.CardType)
				{
					case CardType.Gain:
						m_typeBackground.spriteName = m_typeBackgroundGainSprite;
						m_typeBackground.color = m_typeBackgroundGainColor;
						m_typeIcon.color = m_typeGainColor;
						break;
					case CardType.Pain:
						m_typeBackground.spriteName = m_typeBackgroundPainSprite;
						m_typeBackground.color = m_typeBackgroundPainColor;
						m_typeIcon.color = m_typePainColor;
						break;
					// Only Gain and Pain cards can be shown, and any other card type throws.
					default:
						throw new NotSupportedException();
				}
			}
			else
			{
				// Without a card, the badge shows the command's first character in upper case, for
				// example "H" for "heal".
				m_typeLabel.text = giftOption.Command.First().ToString().ToUpper();
				m_typeBackground.spriteName = m_typeBackgroundOtherSprite;
				m_typeBackground.color = m_typeBackgroundOtherColor;
				m_typeIcon.color = m_typeOtherColor;
			}
			Set(0, 0);
		}
	}

	/// <summary>
	/// Shows the share of votes as a floored percentage. For example, 1 of 3 gives 33%, and a total
	/// of zero or less shows "-" rather than dividing by zero.
	/// </summary>
	public void Set(int a_count, int a_total)
	{
		var value = "-";
		if (a_total > 0)
		{
			value = Mathf.FloorToInt(a_count / (float) a_total * 100).ToString() + "%";
		}
		m_votes.text = value;
	}
}
