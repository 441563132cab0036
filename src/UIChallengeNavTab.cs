/*
 * A challenge-map tab for one challenge card. It shows the card's icon, lock state, completion and
 * a gold or silver token border, and drives hover targeting and the unlock-sequence animations.
 * Locked means Challenge.CheckRequirements returned a failed requirement. UIChallengeNav calls Set
 * at creation and Refresh on each state update, and calls the other public methods as the map's
 * unlock sequence raises events.
 */
using UnityEngine;

public class UIChallengeNavTab : UINavTab
{
    [SerializeField]
    private UISprite m_goldBorder;
    [SerializeField]
    private UISprite m_silverBorder;

    [SerializeField]
    private UITweener[] m_completeTweens;
    [SerializeField]
    private UITweener[] m_unlockTweens;
    [SerializeField]
    private UITweener[] m_targetedTweens;

    [SerializeField]
    private Vector3 m_hoverScale = new Vector3(1.4f, 1.4f, 1.4f);
    [SerializeField]
    private float m_hoverTweenDuration = 0.2f;

    [SerializeField]
    private float m_borderTweenDuration = 0.3f;

    [SerializeField]
    private Transform m_pivot;

    [SerializeField]
    private Transform m_centre;

    [SerializeField]
    private string m_defaultSelectEffect = "challenge_map_location_select";

    [SerializeField]
    private string m_lockedSelectEffect = "challenge_map_location_locked_select";

    public ChallengeCard ChallengeCardPrefab { get { return m_challengeCardPrefab; } }
    public bool Completed { get { return m_completed; } }
    public override bool Locked { get { return FailedRequirement != null; } }
    public IChallengeRequirement FailedRequirement { get { return m_failedRequirement; } }

    private bool m_completed = false;
    private bool m_hidden = false;

    private ChallengeTier m_tier;
    private ChallengeCard m_challengeCardPrefab;
    private IChallengeRequirement m_failedRequirement;

    /// <summary>
    /// Hovering makes this card the ChallengeMap target, and leaving clears it; UIChallengeNav's
    /// tab-selected handler activates that target.
    /// </summary>
    protected override void OnHovered(UISelectable a_selectable, bool a_hover)
    {
        if (a_hover)
        {
            ChallengeMap.Instance.Target = ChallengeCardPrefab;
        }
        else
        {
            ChallengeMap.Instance.Target = null;
        }

        base.OnHovered(a_selectable, a_hover);
    }

    /// <summary>
    /// Refreshes as hidden, so the tab stays inactive until a state update refreshes it with its
    /// tier's lock state.
    /// </summary>
    public void Set(UIChallengeNav a_nav, ChallengeCard a_cardPrefab)
    {
        m_challengeCardPrefab = a_cardPrefab;
        Refresh(true);
    }

    protected override void OnSelected(UISelectable a_selectable)
    {
        
        // A tab locked by an unpurchased addon opens the pre-purchase menu; the base selection
        // handling runs either way.
        if(Locked)
        {
            AddonRequirement addonReq = FailedRequirement as AddonRequirement;
            if(addonReq != null && ! addonReq.HasPurchased())
            {
                MenuManager.Instance.AddonPrePurchase.Open(HandleOnAddonContentClose, addonReq.Addon, false);
            }
            
        }
        base.OnSelected(a_selectable);
    }

    /// <summary>
    /// If new addons were applied, the game switches to the token unlock state; otherwise the tab
    /// is refreshed as visible and map selection resumes.
    /// </summary>
    private void HandleOnAddonContentClose()
    {
        if(AddonManager.Instance.ApplyNewAddons())
        {
            Game.Instance.SetActiveGameState<GameState_TokenUnlock>(); 
            
        }  
        else
        {
            Refresh(false);
            UIChallengeMapMenu.Instance.ResumeSelection();        
        }
    }
    

    /// <summary>
    /// The show transition runs even without a card. a_hidden deactivates the whole tab;
    /// UIChallengeNav passes its tier's lock state.
    /// </summary>
    public void Refresh(bool a_hidden)
    {
        var transition = GetComponent<IMenuTween>();
        transition.Show(transition.ShowDelay);

        if (m_challengeCardPrefab == null)
        {
            return;
        }

        ChallengeSet set = ChallengeManager.Instance.ChallengeSet;

        // Required to be false
        m_failedRequirement = Challenge.CheckRequirements(set, m_challengeCardPrefab.ChallengePrefab, ProfileManager.Instance.Profile.ChallengeData);

        m_completed = m_challengeCardPrefab.GetTimesCompleted() > 0;

        SetSprite(m_challengeCardPrefab.ChallengePrefab.SpriteName);

        bool hasGoldToken = ChallengeCardPrefab.PlayerHasGoldToken;
        bool hasSilverToken = ChallengeCardPrefab.PlayerHasSilverToken;

        // Gold takes precedence: with both tokens only the gold border shows. The background shows
        // only when no border does.
        m_goldBorder.enabled = hasGoldToken;
        m_silverBorder.enabled = hasSilverToken && !hasGoldToken;
        m_background.gameObject.SetActive(!m_goldBorder.enabled && !m_silverBorder.enabled);

        gameObject.SetActive(!a_hidden);

        if (!a_hidden) {
            GetComponent<SelectionEffectTrigger>().SelectEffect = !Locked ? m_defaultSelectEffect : m_lockedSelectEffect;
        }
        Set();
    }

    public void UpdateTarget(bool a_isTarget)
    {
        foreach (var tween in m_targetedTweens)
        {
            if (a_isTarget)
            {
                tween.PlayForward();
            }
            else
            {
                tween.PlayReverse();
            }
        }
    }

    /// <summary>
    /// Hides the border that UnlockToken will fade in for the same gold token id: silver when the
    /// id is empty, gold otherwise.
    /// </summary>
    public void PrepareTokenState(string a_goldTokenId)
    {
        if (string.IsNullOrEmpty(a_goldTokenId))
        {
            m_silverBorder.enabled = false;
        }
        else 
        {
            m_goldBorder.enabled = false;
        }

        m_background.gameObject.SetActive(!m_goldBorder.enabled && !m_silverBorder.enabled);
    }

    public void PrepareUnlock()
    {
        // Preset icon state
        m_failedRequirement = new TierChallengeRequirement();
        if (m_failedRequirement != null && m_failedRequirement is UnityEngine.MonoBehaviour)
        {
            Debug.Log("FAILED: " + ((UnityEngine.MonoBehaviour)m_failedRequirement).GetInstanceID());
        }
        SetSprite(string.Empty);
    }

    /// <summary>
    /// Recomputes the requirements and icon, plays the unlock effect at the centre, and then sets
    /// the default select effect whatever the result.
    /// </summary>
    public void Unlock()
    {
        ChallengeSet set = ChallengeManager.Instance.ChallengeSet;

        // Required to be false
        m_failedRequirement = Challenge.CheckRequirements(set, m_challengeCardPrefab.ChallengePrefab, ProfileManager.Instance.Profile.ChallengeData);
        if (m_failedRequirement != null && m_failedRequirement is UnityEngine.MonoBehaviour)
        {
            Debug.Log("FAILED: " + ((UnityEngine.MonoBehaviour)m_failedRequirement).GetInstanceID());
        }

        SetSprite(m_challengeCardPrefab.ChallengePrefab.SpriteName);
        UIManager.Instance.TriggerEffect("challenge_nav_unlock", new EffectContext() { Position = m_centre.transform.position });

        // Switch to default select effect
        GetComponent<SelectionEffectTrigger>().SelectEffect = m_defaultSelectEffect;
    }

    public void PrepareNextLocked()
    {
        // Reset all the unlock tweens
        for (int i = 0; i < m_unlockTweens.Length; i++)
        {
            UITweener unlockTween = m_unlockTweens[i];

            // Reset tween
            unlockTween.ResetToBeginning();
        }
    }

    public void RevealNextLocked()
    {
        // Tween on all the unlock tweens
        for (int i = 0; i < m_unlockTweens.Length; i++)
        {
            UITweener unlockTween = m_unlockTweens[i];

            // Reset the tween to force beginning
            unlockTween.ResetToBeginning();

            // Play forward
            unlockTween.PlayForward();
            UIManager.Instance.TriggerEffect("challenge_nav_new_locked", new EffectContext() { Position = m_centre.transform.position });
        }
    }

    public void OnCompleteStart()
    {
        //activate the background again, it's expected for the token state to fade on top of this
        m_background.gameObject.SetActive(true);
        // Each complete tween is set playing forward, then reset to its start.
        for (int i = 0; i < m_completeTweens.Length; i++)
        {
            var completeTween = m_completeTweens[i];

            completeTween.PlayForward();

            // Reset the tween to force beginning
            completeTween.ResetToBeginning();
        }
    }

    /// <summary>
    /// An empty gold token id means a silver token. The chosen border is enabled at alpha 0 and
    /// faded to 1 over m_borderTweenDuration.
    /// </summary>
    public void UnlockToken(string a_goldTokenId)
    {
        UISprite border = m_goldBorder;

        string tokenEffect = "challenge_nav_gold";
        if (string.IsNullOrEmpty(a_goldTokenId))
        {
            border = m_silverBorder;
            tokenEffect = "challenge_nav_silver";
        }

        border.enabled = true;
        border.alpha = 0;
        Go.to(border, m_borderTweenDuration, new GoTweenConfig().floatProp("alpha", 1.0f));

        UIManager.Instance.TriggerEffect(tokenEffect, new EffectContext() { Position = m_centre.transform.position });
    }

    public void OnCompleteEnd()
    {
        //hide background if there is a border
        m_background.gameObject.SetActive(!(m_goldBorder.enabled || m_silverBorder.enabled));
        // Reverses the tweens that OnCompleteStart played forward.
        for (int i = 0; i < m_completeTweens.Length; i++)
        {
            var completeTween = m_completeTweens[i];
            completeTween.PlayReverse();
        }
    }
}
