/*
 * Shows one card's price: the amount, a currency icon, and a colour that marks whether the shop
 * can complete the purchase. Set fills these from the shop's active currency and the per-currency
 * colour names in m_colours. After that, Update keeps the label over the card by projecting the
 * card through the 3D UI camera and moving this object to the same screen point on the 2D UI
 * camera.
 */
using System;
using UnityEngine;


public class UIShopValue : MonoBehaviour
{
	/*************
	 * VARIABLES *
	 *************/
	[SerializeField] private UILabel m_label;
	[SerializeField] private UISprite m_sprite;
	[SerializeField] private UITable m_table;
	[SerializeField] private Color m_validColour;
	[SerializeField] private Color m_invalidColour;
	[SerializeField] private ShopColour[] m_colours;

	private Transform m_target;



	void Update()
	{
		if ( m_target != null )
		{
			Vector3 targetPos = UI3D.Instance.UICamera.cachedCamera.WorldToScreenPoint( m_target.position );
			Vector3 pos = UI2D.Instance.UICamera.cachedCamera.WorldToScreenPoint( this.transform.position );
			pos.x = targetPos.x;
			pos.y = targetPos.y;
			// Only screen x and y are copied from the card, so the label keeps its own depth for
			// the 2D camera.
			this.transform.position = UI2D.Instance.UICamera.cachedCamera.ScreenToWorldPoint( pos );
		}
	}


	public void Set( Card a_card )
	{
		if ( a_card is IPurchasable )
		{
			Shop shop = Encounter.Instance.Shop;

			ShopColour colour = GetColour( shop.ActiveState.Currency );
			// An empty colour name falls back to the serialized valid, invalid or white colour. A
			// currency missing from m_colours yields a default entry with null names, so every
			// fallback applies.
			Color color = string.IsNullOrEmpty( colour.ValidTextColour ) ? m_validColour : UI2D.Instance.ColourScheme.GetTextColour( colour.ValidTextColour ).Value;
			if ( !shop.CanTransact( (a_card as IPurchasable) ) )
			{
				color = string.IsNullOrEmpty( colour.InvalidTextColour ) ? m_invalidColour : UI2D.Instance.ColourScheme.GetTextColour( colour.InvalidTextColour ).Value;
			}

			m_target = a_card.transform;
			m_label.color = color;
			m_label.text = shop.GetActiveValue( ( a_card as IPurchasable ) ).ToString();
			string iconName = ( a_card as IPurchasable ).Stat( shop.ActiveState.Currency ).IconName;
			m_sprite.spriteName = iconName;
			m_sprite.color = string.IsNullOrEmpty( colour.IconColour ) ? Color.white : UI2D.Instance.ColourScheme.GetTextColour( colour.IconColour ).Value;
			m_sprite.gameObject.SetActive( !String.IsNullOrEmpty(iconName) );
			m_table.Reposition();
			// Places the label once now, so it sits over the card before the next frame.
			Update();
		}
		else
		{
			m_label.text = string.Empty;
			m_sprite.spriteName = string.Empty;
		}
	}

	private ShopColour GetColour( ShopState.ShopCurrency a_currency )
	{
		foreach ( ShopColour colour in m_colours )
		{
			if ( colour.Currency == a_currency ) return colour;
		}
		return default( ShopColour );
	}



	/**********
	 * STUCTS *
	 **********/
	[Serializable]
	private struct ShopColour
	{
		public ShopState.ShopCurrency Currency;
		public string ValidTextColour;
		public string InvalidTextColour;
		public string IconColour;
	}
}
