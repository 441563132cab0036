/*
 * Builds a rotating promo feed from the available addon sets plus the extra items allowed on this
 * platform, and shows one entry at a time using two image containers that take turns. Init fills
 * the list and starts the rotation. Update counts time and calls NextItem when a cycle runs out,
 * and hovering pauses it. ShowNext slides the outgoing container away and the incoming one in from
 * the opposite side, and SetContent fills the new container, smoke gradient and banner from the
 * entry at m_currentCycleIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fentera.Settings;

public class ContentFeed : MonoBehaviour
{
    /// <summary>
    /// Copies of this struct share the same component references, so writing through Tween or
    /// TweenPosition on a copy still changes the scene objects; GetNextFeedItem tells the two
    /// containers apart by their Tween.
    /// </summary>
    [System.Serializable]
    private struct ImageContainer
    {
        public UILabel Label;
        public UITexture Texture;
        public UIPlayTween Tween;
        public TweenPosition TweenPosition;
    }

    [Header("Data")]
    [SerializeField]
    private ContentFeedData[] m_extraContentFeedItems;

    [Header("Elements")]
    [SerializeField]
    private ImageContainer m_evenContentItem;
    
    [SerializeField]
    private ImageContainer m_oddContentItem;

    [SerializeField]
    private UISprite m_smokeSprite;

    [Header("Banners")]
    [SerializeField]
    private GameObject m_freeBanner;

    [SerializeField]
    private GameObject m_claimedBanner;

    [SerializeField]
    private GameObject m_comingSoonBanner;

    [Header("Timing / Distance / Speed")]
    [SerializeField]
    private float m_tweenDistance;

    [SerializeField]
    private float m_cycleTime;

    private List<ContentFeedData> m_contentData;
    /// <summary>
    /// A copy of whichever container is on screen; its Tween stays null until the first ShowNext,
    /// which tells ShowNext there is nothing to slide out yet.
    /// </summary>
    private ImageContainer m_currentFeedItem;

    private float m_currentCyclePos;
    private int m_currentCycleIndex;
    private bool m_cycling;
    private ContentFeedData.ContentState m_currentState;

    private bool CanScroll 
    {
        get { return m_contentData.Count > 1; }
    }

    void Update() 
    {
        if (m_cycling) {
            m_currentCyclePos += Time.deltaTime;
            // ShowNext resets the position to 0, so each entry stays up about m_cycleTime seconds;
            // hovering stops the count without resetting it, so the entry resumes mid-cycle.
            if (m_currentCyclePos > m_cycleTime) {
                OnCycleComplete();
            }
        }
    }

    public bool Init()
    {
        // Reset banners
        m_freeBanner.gameObject.SetActive(false);
        m_claimedBanner.gameObject.SetActive(false);
        m_comingSoonBanner.gameObject.SetActive(false);

        InitImageContainer(m_evenContentItem);
        InitImageContainer(m_oddContentItem);

        m_contentData = new List<ContentFeedData>();

        // Add addon packs
        IEnumerable<AddonSet> addon_sets = AddonManager.GetAvailableAddons(true);
        foreach (AddonSet set in addon_sets)
        {
            m_contentData.Add(ContentFeedData.DataFromAddonSet(set));
        }

        // Add any extra items
        foreach (var item in m_extraContentFeedItems)
        {
            if (item.IsAvailableOnPlatform)
            {
                m_contentData.Add(item);
            }
        }

        // With no entries, the whole feed is deactivated and Init returns false. Navigation and
        // auto-cycling are decided here from the current count, so items added later through
        // AddContent join the rotation but do not switch either of these on.
        if (m_contentData.Count > 0) {
            SetupSelection();
            BeginCycle();
            return true;
        }

        gameObject.SetActive(false);
        return false;
    }

    public void AddContent(ContentFeedData a_data)
    {
        m_contentData.Add(a_data);
    }

    void BeginCycle() 
    {
        m_currentCycleIndex = 0;
        // Entry 0 goes into the even container with no slide-in because nothing is current yet;
        // with a single entry, cycling stays off and that entry stays put.
        ShowNext(m_evenContentItem, 1);

        if (CanScroll) {
            m_cycling = true;
        }
    }

    void OnCycleComplete() 
    {
        NextItem();
    }

    void NextItem() 
    {
        m_currentCycleIndex ++;
        // Wraps past the end: with three entries, index 2 becomes 0 (PrevItem likewise takes 0
        // back to 2).
        if (m_currentCycleIndex >= m_contentData.Count) {
            m_currentCycleIndex = 0;
        }

        ContentFeedData contentFeedData = m_contentData[m_currentCycleIndex];
        ImageContainer nextFeedItem = GetNextFeedItem(m_currentCycleIndex);
        ShowNext(nextFeedItem, 1);
    }

    void PrevItem() 
    {
        m_currentCycleIndex --;
        if (m_currentCycleIndex < 0)
        {
            m_currentCycleIndex = m_contentData.Count - 1;
        }

        ContentFeedData contentFeedData = m_contentData[m_currentCycleIndex];
        ImageContainer nextFeedItem = GetNextFeedItem(m_currentCycleIndex);
        ShowNext(nextFeedItem, -1);
    }

    ImageContainer GetNextFeedItem(int a_index) 
    {
        // The index is not used; the result alternates, returning whichever container is not
        // showing, so the outgoing one can keep animating while the other slides in.
        if (m_evenContentItem.Tween == m_currentFeedItem.Tween) {
            return m_oddContentItem;
        } else {
            return m_evenContentItem;
        }
    }

    void InitImageContainer(ImageContainer a_container)
    {
        a_container.Tween.GetComponent<UIWidget>().alpha = 0f;
    }

    void ShowNext(ImageContainer a_nextItem, int a_direction) 
    {
        m_currentCyclePos = 0f;

        bool wasActiveTween = false;

        // the previous feed item => hide
        if (m_currentFeedItem.Tween != null) {
            // The outgoing container's current position becomes the end point and the side offset
            // becomes the start, so playing in reverse carries it out to a_direction times
            // m_tweenDistance; with a distance of 200 and a direction of 1, it leaves toward x =
            // 200.
            m_currentFeedItem.TweenPosition.SetEndToCurrentValue();
            m_currentFeedItem.TweenPosition.from = new Vector3(a_direction * m_tweenDistance, 0f);
            m_currentFeedItem.Tween.Play(false);

            wasActiveTween = true;
        }

        // Update the current feed
        m_currentFeedItem = a_nextItem;
        SetContent();

        // The incoming container is placed at the opposite offset (x = -200 in that example) by
        // sampling at 0 before it plays, so it slides in to the centre instead of jumping; the
        // very first entry skips this step.
        if (wasActiveTween) {
            // Pre-tween for the new item to show nicer
            m_currentFeedItem.TweenPosition.from = new Vector3(-a_direction * m_tweenDistance, 0f);
            m_currentFeedItem.TweenPosition.to = new Vector3(0f, 0f);
            m_currentFeedItem.TweenPosition.Sample(0f, false);
        }
        
        m_currentFeedItem.Tween.Play(true);
    }

    void SetContent() {
        ContentFeedData contentFeedData = m_contentData[m_currentCycleIndex];
        m_currentFeedItem.Texture.mainTexture = contentFeedData.Image;

        Go.to(m_smokeSprite, 1f, new GoTweenConfig()
            .colorProp("gradientTop", contentFeedData.PrimaryColour)
            .colorProp("gradientBottom", contentFeedData.SecondaryColour)
        );

        if (contentFeedData.Library != null) {
            UIUtils.SetLabelText(m_currentFeedItem.Label, contentFeedData.Title, contentFeedData.Library);
        } else {
            UIUtils.SetLabelText(m_currentFeedItem.Label, contentFeedData.Title);
        }

        SetBanner(contentFeedData.State, false);
    }

    void SetupSelection()
    {
        UISelectable t_selectable = GetComponent<UISelectable>();
        t_selectable.OnHoverEvent += OnHovered;

        if (CanScroll) {
            t_selectable.OnNavigateEvent += OnNavigate;
        }
    }

    void OnHovered(UISelectable a_selectable, bool a_isOver)
    {
        if (a_isOver)
        {
            m_cycling = false;
        }
        else if (CanScroll)
        {
            m_cycling = true;
        }
    }

    void OnNavigate(InputButton a_inputButton)
    {
        switch(a_inputButton)
        {
            case InputButton.Left: NextItem(); break;
            case InputButton.Right: PrevItem(); break;
        }
    }

    public void OnSelected(UISelectable a_selectable)
    {
        ContentFeedData data = m_contentData[m_currentCycleIndex];
        switch(data.Type) {
            case ContentFeedData.ContentType.AddonSet:
                AddonSet addonSet = AssetManager.Instance.AddonSets.GetById(data.ID);
                // Only a free addon set that exists and is still locked is claimed, and the banner
                // changes only if activation reports success.
                if (addonSet != null && !addonSet.IsUnlocked 
                    && addonSet.AddonSetType == AddonSet.AddonType.Free) {
                    if (AddonManager.Instance.ActivateFreeAddon(addonSet)) {
                        data.State = ContentFeedData.ContentState.Claimed;
                        // Stores the entry back at its index so that when the rotation returns to
                        // it, SetContent shows the Claimed banner.
                        m_contentData[m_currentCycleIndex] = data;

                        SetBanner(ContentFeedData.ContentState.Claimed, true);
                    }
                }
            break;
        }
    }

    public void SetBanner(ContentFeedData.ContentState a_state, bool a_isUpdate) {

        // a_isUpdate forces the swap even when the state is unchanged, and it is the only path to
        // the pop animation below.
        if (a_state == m_currentState && !a_isUpdate)
            return;

        GameObject bannerToShow = GetBannerForState(a_state);
        GameObject bannerToHide = GetBannerForState(m_currentState);

        if (bannerToHide != null) {
            bannerToHide.gameObject.SetActive(false);
        }

        if (bannerToShow != null) {
            bannerToShow.gameObject.SetActive(true);

            if (a_isUpdate && bannerToShow == m_claimedBanner) {
                // Claiming pops the banner, which starts at 1.5 scale and shrinks to 1 over 0.3
                // seconds.
                bannerToShow.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                Go.to(bannerToShow.transform, 0.3f, new GoTweenConfig().scale(1f));
            }
        }

        m_currentState = a_state;
    }

    private GameObject GetBannerForState(ContentFeedData.ContentState a_state) {

        switch(a_state) {
            case ContentFeedData.ContentState.ComingSoon:
                return m_comingSoonBanner;
            case ContentFeedData.ContentState.Free:
                return m_freeBanner;
            case ContentFeedData.ContentState.Claimed:
                return m_claimedBanner;
            default:
                return null;
        }
    }
}
