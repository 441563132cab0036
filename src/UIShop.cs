/*
 * Keeps one pooled price label for each card on a card browser's visible page, in page order.
 * InitValues subscribes to page changes and builds the first page. Each change runs RefreshValues,
 * which compares the new visible range with the stored one and trims or adds labels at the ends of
 * the list instead of rebuilding it. Cleanup unsubscribes and destroys every label.
 */
using System.Collections.Generic;
using UnityEngine;


public class UIShop : MonoBehaviour
{
	/*************
	 * VARIABLES *
	 *************/
	[SerializeField] private Menu m_menu;
	[SerializeField] private Menu m_examineMenu;
	[SerializeField] private UIShopValue m_shopValuePrefab;
	[SerializeField] private Transform m_shopValueParent;

	private static UIShop m_instance;
	private AltCardBrowser m_browser;
	private List<UIShopValue> m_shopValues = new List<UIShopValue>();
	/// <summary>
	/// Holds the visible range from the last refresh. A value of -1 means there are no labels yet,
	/// which CleanupValues restores.
	/// </summary>
	private int m_StartIndex = -1;
	private int m_EndIndex = -1;

	/************
	 * ACCESSOR *
	 ************/
	public static UIShop Instance { get { return m_instance; } }
	public Menu Menu { get { return m_menu; } }
	public Menu ExamineMenu { get { return m_examineMenu; } }



	/*****************
	 * INITIALISATON *
	 *****************/
	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	public void InitValues( AltCardBrowser a_browser )
	{
		m_browser = a_browser;
		m_browser.OnChangePageIndex += OnBrowserIndexChanged;

		// Initialise the current view
		RefreshValues();
	}

	public void Cleanup()
	{
		if ( m_browser != null )
		{
			m_browser.OnChangePageIndex -= OnBrowserIndexChanged;
			m_browser = null;
		}

		CleanupValues();
	}

	public void CleanupValues()
	{
		// Remove all the values
		for ( int i = 0; i < m_shopValues.Count; i++ )
		{
			ObjectUtils.Destroy( m_shopValues[i] );
		}
		m_shopValues.Clear();

		m_StartIndex = -1;
		m_EndIndex = -1;
	}

	private void OnBrowserIndexChanged( AltCardBrowser a_browser, int a_index )
	{
		RefreshValues();
	}

	public void RefreshValues()
	{
		// Determine what cards are in view
		int startIndex = Mathf.Clamp( m_browser.Layout.PageStartIndex, 0, m_browser.Container.Cards.Count - 1 );
		// When all cards fit within PageThreshold, the page spans PageThreshold slots; otherwise
		// it spans PageSize. Both ends are clamped to the card list.
		int endIndex = m_browser.Layout.PageStartIndex + m_browser.Layout.PageThreshold - 1;
		if ( m_browser.Container.Cards.Count > m_browser.Layout.PageThreshold )
		{
			endIndex = m_browser.Layout.PageStartIndex + m_browser.Layout.PageSize - 1;
		}
		endIndex = Mathf.Clamp( endIndex, 0, m_browser.Container.Cards.Count - 1 );
		// On the first refresh, this makes every visible card count as new on the right.
		if ( m_EndIndex == -1 ) m_EndIndex = startIndex - 1;

		// Work out the difference from the previous page
		int endDelta = Mathf.Clamp( endIndex - m_EndIndex, -m_browser.Layout.PageSize, m_browser.Layout.PageSize );
		// Deltas are capped at one page. With 20 cards and PageSize 6, the first refresh gives the
		// range 0..5 and appends six labels. Turning to index 6 gives 6..11 with both deltas at 6,
		// so the front six are dropped and 6..11 are appended. Turning back gives deltas of -6, so
		// the back six are dropped and 0..5 are inserted at the front.
		int startDelta = Mathf.Clamp( startIndex - m_StartIndex, -m_browser.Layout.PageSize, m_browser.Layout.PageSize );

		// Perform the shift by removing the old values
		if ( m_EndIndex > -1 && endDelta < 0 )
		{
			int lastIndex = m_shopValues.Count - 1;
			for ( int i = lastIndex; i > lastIndex + endDelta; i-- )
			{
				ObjectUtils.Destroy( m_shopValues[i] );
				m_shopValues.RemoveAt( i );
			}
		}
		else if ( m_StartIndex > -1 && startDelta > 0 )
		{
			for ( int i = startDelta - 1; i >= 0; i-- )
			{
				ObjectUtils.Destroy( m_shopValues[i] );
				m_shopValues.RemoveAt( i );
			}
		}

		// Pad values
		if ( startDelta < 0 )
		{
			// Pad left
			for ( int i = Mathf.Abs( startDelta ) - 1; i >= 0; i-- )
			{
				Card a_card = m_browser.Container.Cards[startIndex + i];
				var value = AddShopValue( a_card );
				// Walks down from the highest new index and inserts each label at the front, so
				// the list ends up in ascending card order.
				m_shopValues.Insert( 0, value );
			}
		}
		else if ( endDelta > 0 )
		{
			// Pad right
			int beginIndex = Mathf.Clamp( endIndex - endDelta + 1, 0, m_browser.Container.Cards.Count - 1 );
			for ( int i = beginIndex; i <= endIndex; i++ )
			{
				Card a_card = m_browser.Container.Cards[i];
				var value = AddShopValue( a_card );
				m_shopValues.Add( value );
			}
		}

		m_StartIndex = startIndex;
		m_EndIndex = endIndex;
	}

	private UIShopValue AddShopValue( Card a_card )
	{
		UIShopValue newValue = PoolManager.Instance[m_shopValuePrefab].Get( m_shopValueParent ) as UIShopValue;
		newValue.Set( a_card );
		return newValue;
	}
}
