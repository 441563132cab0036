/*
 * Drives a navigation bar with previous/next page and previous/next bookmark buttons for one card
 * browser. SetBrowser subscribes to the browser's hover and page-change events, gathers bookmarks
 * from its cards and does a first refresh. Each refresh picks a reference card, finds the first
 * bookmark that matches it, and rebuilds the button data of every control set. A button gets no
 * action when its move isn't possible. Input presses and holds press matching buttons only while
 * the bar is visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AltCardBrowserNavBar : NavBar<AltCardBrowserNavBarControlSet> {

    /// <summary>
    /// Null until SetBrowser gets a browser, and IsNeeded stays false while it is null.
    /// </summary>
    private AltCardBrowser m_browser = null;
    private List<ICardBookmark> m_bookmarks = new List<ICardBookmark>();
    /// <summary>
    /// Position in m_bookmarks of the bookmark matching the reference card; -1 before any match, so
    /// the previous-bookmark button stays off and next-bookmark points at entry 0.
    /// </summary>
    private int m_bookmarkIndex = -1;

    protected override bool IsNeeded { get {
        if(!base.IsNeeded) {
            return false;
        }
        return m_browser != null;
    } }

    /// <summary>
    /// Clears bookmarks and buttons before unhooking the old browser, so nothing from the previous
    /// browser carries over; null detaches the bar entirely.
    /// </summary>
    public void SetBrowser(AltCardBrowser a_browser) {
        m_bookmarkIndex = -1;
        m_bookmarks.Clear();
        foreach(AltCardBrowserNavBarControlSet controlSet in ControlSets) {
            controlSet.ClearButtons();
        }

        if(m_browser != null) {
            m_browser.OnPageCardHovered -= OnBrowserPageCardHovered;
            m_browser.OnChangePageIndex -= OnBrowserIndexChanged;
        }

        m_browser = a_browser;

        if(m_browser != null) {
            m_browser.OnPageCardHovered += OnBrowserPageCardHovered;
            m_browser.OnChangePageIndex += OnBrowserIndexChanged;

            // Bookmarks are kept only when there are at least two, since a single bookmark gives
            // nothing to jump between; otherwise the list stays empty.
            List<ICardBookmark> bookmarks = CardBookmarker.GetBookmarks(m_browser.Container.Cards);
            if(bookmarks.Count > 1) {
                m_bookmarks = bookmarks;
            }

            // Runs a refresh at once instead of waiting for the first page change; the handler
            // ignores the index argument and reads the layout itself.
            OnBrowserIndexChanged(m_browser, m_browser.Layout.PageStartIndex);
        }
    }

    protected override void OnEnable() {
        base.OnEnable();
        UIInputManager.OnInputButton += OnInputButton;
        UIInputManager.OnInputHold += OnInputHold;
    }

    protected override void OnDisable() {
        base.OnDisable();
        UIInputManager.OnInputButton -= OnInputButton;
        UIInputManager.OnInputHold -= OnInputHold;
    }

    /// <summary>
    /// Every NavBarButton in the current control set whose CanPress accepts the input is pressed,
    /// so one input can fire several buttons.
    /// </summary>
    private void OnInputButton(InputButton a_inputButton) {
        if(IsVisible) {
            AltCardBrowserNavBarControlSet controlSet = ControlSet;
            if(controlSet != null) {
                foreach(NavBarControl control in controlSet.AllControls) {
                    NavBarButton button = control as NavBarButton;
                    if(button != null && button.CanPress(a_inputButton)) {
                        button.OnSelected(null);
                    }
                }
            }
        }
    }
	
	/// <summary>
	/// A held input repeats the same presses as a single press.
	/// </summary>
	private void OnInputHold(InputButton a_inputButton) {
        OnInputButton(a_inputButton);
	}

    private void OnBrowserIndexChanged(AltCardBrowser a_browser, int a_index) {
        // Centre card of the current page, clamped to the last card: with 20 cards, start 18 and
        // offset 2, 20 becomes 19.
        int centreIndex = Mathf.Clamp(m_browser.Layout.PageStartIndex + m_browser.Layout.PageCentreOffset, 0, m_browser.Container.Cards.Count-1);
        Card firstCard = centreIndex >= 0 ? a_browser.Container.Cards[centreIndex] : null;
    
        UISelection selection = a_browser.Container.SelectableGroup.Selection;
        if(selection != null && selection.HoveredObject != null) {
            Card hoveredCard = selection.HoveredObject.GetComponent<Card>();
            // A hovered card overrides the centre card only when it belongs to this browser's
            // container, so hovers elsewhere don't move the bookmark index.
            if(hoveredCard != null && hoveredCard.Container == a_browser.Container) {
                firstCard = hoveredCard;
            }
        }

        UpdateControls(firstCard);
    }
    
    /// <summary>
    /// When a hover ends, or the card is null, the page's centre card becomes the reference again,
    /// using the same clamp as OnBrowserIndexChanged.
    /// </summary>
    private void OnBrowserPageCardHovered(CardContainer a_container, Card a_card, bool a_hover) {
        if(a_card != null && a_hover == true) {
            UpdateControls(a_card);
        } else {
            int centreIndex = Mathf.Clamp(m_browser.Layout.PageStartIndex + m_browser.Layout.PageCentreOffset, 0, m_browser.Container.Cards.Count-1);
            UpdateControls(m_browser.Container.Cards[centreIndex]);
        }
        
    }
    
    private void UpdateControls(Card a_card) {
        // Must run before the buttons are rebuilt, because the bookmark buttons read
        // m_bookmarkIndex for their labels and guards.
        UpdateBookmarkIndex(a_card);

        foreach(AltCardBrowserNavBarControlSet controlSet in ControlSets) {
            SetControlActions(controlSet);
        }
    }
    
    public void SetControlActions(AltCardBrowserNavBarControlSet a_controlSet) {
        // Counts partial pages: 25 cards with a page size of 10 gives 3.
        int totalPages = Mathf.CeilToInt((float)m_browser.Container.Cards.Count / (float)m_browser.Layout.PageSize);

        if(a_controlSet.PrevPageButton != null) {
            // Null data is passed when the move isn't possible or there is only one page.
            NavBarButton.Data data = null;
            if(totalPages > 1 && CanGoToPrevPage()) {
                data = new NavBarButton.Data() { Action = (UISelectable s) => { PrevPage(); } };
            }
            a_controlSet.PrevPageButton.Set(data);
        }

        if(a_controlSet.NextPageButton != null) {
            NavBarButton.Data data = null;
            if(totalPages > 1 && CanGoToNextPage()) {
                data = new NavBarButton.Data() { Action = (UISelectable s) => { NextPage(); } };
            }
            a_controlSet.NextPageButton.Set(data);
        }

        if(a_controlSet.PrevBookmarkButton != null) {
            NavBarButton.Data data = null;
            if(m_bookmarks.Count > 1 && totalPages > 1 && CanGoToPrevBookmark()) {
                // The label is the title of the bookmark the press jumps to; CanGoToPrevBookmark
                // keeps m_bookmarkIndex-1 at 0 or above.
                data = new NavBarButton.Data() { Text = m_bookmarks[m_bookmarkIndex-1].Title, Action = (UISelectable s) => { PrevBookmark(); } };
            }
            a_controlSet.PrevBookmarkButton.Set(data);
        }

        if(a_controlSet.NextBookmarkButton != null) {
            NavBarButton.Data data = null;
            if(m_bookmarks.Count > 1 && totalPages > 1 && CanGoToNextBookmark()) {
                data = new NavBarButton.Data() { Text = m_bookmarks[m_bookmarkIndex+1].Title, Action = (UISelectable s) => { NextBookmark(); } };
            }
            a_controlSet.NextBookmarkButton.Set(data);
        }
    }
    
    private int GetPrevPageIndex() {
        // Steps back a full page without going below 0: start 5 with page size 10 gives 0.
        return Mathf.Max(0, m_browser.Layout.PageStartIndex - m_browser.Layout.PageSize);
    }
    
    private bool CanGoToPrevPage() {
        return m_browser != null && m_browser.Layout.PageStartIndex > 0;
    }
    
    private void PrevPage() {
        if(CanGoToPrevPage()) {
            m_browser.GoTo(GetPrevPageIndex());
        }
    }
    
    private int GetNextPageIndex() {
        // Start of the last full page: 25 cards with page size 10 gives 15, so from start 10 the
        // next page is min(15, 20) = 15 and shows cards 15 to 24.
        int maxIndex = (m_browser.Container.Cards.Count - m_browser.Layout.PageSize);
        return Mathf.Min(maxIndex, m_browser.Layout.PageStartIndex + m_browser.Layout.PageSize);
    }
    
    private bool CanGoToNextPage() {
        // True while a full page still lies beyond the current start.
        return m_browser != null && m_browser.Layout.PageStartIndex < m_browser.Container.Cards.Count - m_browser.Layout.PageSize;
    }
    
    private void NextPage() {
        if(CanGoToNextPage()) {
            m_browser.GoTo(GetNextPageIndex());
        }
    }
    
    /// <summary>
    /// The first bookmark whose Evaluate accepts the card wins; if none does, the previous index is
    /// kept.
    /// </summary>
    private void UpdateBookmarkIndex(Card a_card) {
        for(int i=0; i < m_bookmarks.Count; i++) {
            ICardBookmark bookmark = m_bookmarks[i];
            if(bookmark.Evaluate(a_card)) {
                SetBookmarkIndex(i);
                break;
            }
        }
    }
    
    private void SetBookmarkIndex(int a_index) {
        m_bookmarkIndex = a_index;
    }
    
    private bool CanGoToPrevBookmark() {
        return m_bookmarks.Count > 0 && m_bookmarkIndex > 0;
    }
    
    private void PrevBookmark() {
        if(CanGoToPrevBookmark()) {
            GoToBookmark(m_bookmarkIndex-1);
        }
    }
    
    private bool CanGoToNextBookmark() {
        return m_bookmarks.Count > 0 && m_bookmarkIndex < m_bookmarks.Count-1;
    }
    
    private void NextBookmark() {
        if(CanGoToNextBookmark()) {
            GoToBookmark(m_bookmarkIndex+1);
        }
    }
    
    private void GoToBookmark(int a_index) {
        ICardBookmark bookmark = m_bookmarks[a_index];
        // Places the bookmarked card at the page's centre offset, clamped to the valid starts:
        // index 3 with offset 2 gives start 1, and index 1 gives -1, clamped to 0.
        int targetIndex = Mathf.Clamp(bookmark.Index - m_browser.Layout.PageCentreOffset, 0, (m_browser.Container.Cards.Count-m_browser.Layout.PageSize));
        m_browser.GoTo(targetIndex);
    }

}
