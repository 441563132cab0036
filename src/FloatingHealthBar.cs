/*
 * Keeps a screen-space health and protection bar over an enemy target and animates it as the
 * target's Destroyable and Protection report damage, healing, regeneration, destruction and
 * reanimation. SetTarget must run before Ready, because Ready reads the stored target. Ready then
 * finds a transform to follow, subscribes the handlers, resets the bar and places it, or destroys
 * the bar object if the target has no model. Each LateUpdate applies the shared static BarMode,
 * follows the target, ends the heal colour and hides the bar once the inactivity time has passed.
 * Damage handlers fade a highlight over the lost portion; when it finishes they record the new
 * baseline and raise OnBarUpdated.
 */
using System;
using Fentera.Settings;
using UnityEngine;

public class FloatingHealthBar : MonoBehaviour
{
    /// <summary>
    /// Only Off acts when applied. Always_On never auto-hides, Fade_Out uses the fixed hide time,
    /// Fade_Out_Health scales it by missing health, and Fade_Out_Most keeps priority bars shown.
    /// </summary>
    public enum HealthBarMode
    {
        Off,
        Always_On,
        Fade_Out,
        Fade_Out_Health,
        Fade_Out_Most
    }

    [Header("Setup")]
    [SerializeField] private bool m_debug;
    [SerializeField] private float m_fillDelay;
    [SerializeField] private float m_fillRate;
    [SerializeField] private ColorblindMapping m_barFGColour;
    [SerializeField] private ColorblindMapping m_barFGHealColour;
    [SerializeField] private ColorblindMapping m_barBGColour;
    [SerializeField] private ColorblindMapping m_barHitColour;
    [SerializeField] private ColorblindMapping m_barCritColour;
    [SerializeField] private ColorblindMapping m_barProtectionColour;
    [SerializeField] private ColorblindMapping m_barProtectionHitColour;

    [Header("References")]
    [SerializeField] private PanelAlphaTween m_barPanel;
    [SerializeField] private UISprite m_barForeground;
    [SerializeField] private UISprite m_barBackground;
    [SerializeField] private UISprite m_barHighlight;
    [SerializeField] private UISprite m_critHighlight;
    [SerializeField] private UISprite m_barProtectionForeground;
    [SerializeField] private UISprite m_barProtectionHighlight;

    [Header("Animation")]
    [SerializeField] [Space(10f)] private float m_inactiveHideTime = -1;
    /// <summary>
    /// Hide time for Fade_Out_Health: x when the curve returns 0, y when it returns 1.
    /// </summary>
    [SerializeField] private Vector2 m_inactiveHideTimeRange = new Vector2(3.0f, 5.0f);
    [SerializeField] private AnimationCurve m_hideRangeCurve;
    [SerializeField] private float m_critEffectFadeTime = 0.3f;
    [SerializeField] private float m_critEffectScaleTime = 0.3f;
    [SerializeField] private GoEaseType m_critEffectFadeEase;
    [SerializeField] private GoEaseType m_critEffectScaleEase;
    /// <summary>
    /// Pixels added to both the width and the height of the crit highlight as it expands.
    /// </summary>
    [SerializeField] private int m_critEffectScale = 10;
    [SerializeField] private float m_critHighlightStartOpacity = 0.5f;

    /// <summary>
    /// Mode last applied by ChangeHealthBarState; it can lag the static BarMode until the next
    /// LateUpdate.
    /// </summary>
    private HealthBarMode m_healthBarMode;
    /// <summary>
    /// Shared by every bar; each bar picks up a change in its own next LateUpdate.
    /// </summary>
    public static HealthBarMode BarMode = HealthBarMode.Fade_Out_Most;

    private bool m_visible;

    private Targetable m_targetable;
    private Transform m_targetableTransform;

    private GoTween m_barTween;
    private GoTween m_barColourTween;
    private GoTween m_highlightTween;
    private GoTween m_protectionHighlightTween;
    private GoTween m_critHighlightTween;
    private GoTween m_critHighlightScaleTween;

    /// <summary>
    /// Health ratio the bar last settled on; damage highlights start from here.
    /// </summary>
    private float m_prevHealth;
    /// <summary>
    /// Latest health ratio the foreground is heading to; a heal snaps the fill here first so it
    /// does not begin from a half-finished tween.
    /// </summary>
    private float m_pendingHealth;
    private float m_prevHealthValue; // non-normalised value
    private float m_lastDamageTime;
    /// <summary>
    /// Hide threshold computed by UpdateTime and compared in LateUpdate.
    /// </summary>
    private float m_scaledInactiveTime;

    private float m_prevProtection;
    private float m_lastArmourDamageTime;

    private float m_lastHealTime;
    private bool m_healing;

    private bool m_priorityBar;

    public event Action<FloatingHealthBar> OnBarRemoved;
    public event Action<FloatingHealthBar> OnBarUpdated;

    public static int s_numBarsToDisplay = 3;

    public Targetable HealthBarTarget => m_targetable;
    public float CurrentHealth => m_targetable.Destroyable.HealthRatio;
    public float CurrentProtection => m_targetable.Protection != null ? m_targetable.Protection.HealthRatio : 0;
    public float PrevHealth => m_prevHealthValue;

    private Camera UICamera => UI2D.Instance.UICamera.cachedCamera;

    public bool PriorityBar
    {
        // Acts only in Fade_Out_Most. Losing priority restores the fixed hide time, which is
        // measured from the last event, so the bar may hide at once. Gaining priority shows the
        // bar only if the target is already damaged.
        set
        {
            bool priorityBar = m_priorityBar;
            m_priorityBar = value;

            if (m_healthBarMode == HealthBarMode.Fade_Out_Most)
            {
                if (priorityBar && !m_priorityBar)
                {
                    m_scaledInactiveTime = m_inactiveHideTime;
                }
                else if (!priorityBar && m_priorityBar && CurrentHealth < 1.0f)
                {
                    Show();
                }
            }
        }
    }

    /// <summary>
    /// PrevHealth is +infinity from Init until OnTargetHealthReached first runs, so a bar must
    /// finish a health update, hold positive health and be active to qualify.
    /// </summary>
    public bool CanBePriority => PrevHealth > 0 && PrevHealth < float.PositiveInfinity && gameObject.activeSelf;

    void LateUpdate()
    {
        // Applied before the early return so a switch to Off still hides the bar this frame.
        ChangeHealthBarState(BarMode);

        if (!SettingsManager.Instance.GeneralSettings.HealthBars || BarMode == HealthBarMode.Off)
        {
            return;
        }

        if (m_targetable != null)
        {
            AttachToTarget();
        }

        // The heal colour lasts 1.5 s after the latest heal, then tweens back to the normal
        // foreground colour.
        if (m_healing && (Time.time - m_lastHealTime) > 1.5f)
        {
            m_healing = false;
            SetBarColour(m_barFGColour.GetCurrentColor());
        }

        if (BarMode != HealthBarMode.Always_On && m_visible)
        {
            if ((m_healthBarMode == HealthBarMode.Fade_Out_Most) && m_priorityBar)
            {
                return;
            }

            // Example in Fade_Out_Health: with range (3, 5) and a curve output of 0.5, the bar
            // hides 4 s after the last damage or heal.
            if ((Time.time - m_lastDamageTime) >= m_scaledInactiveTime)
            {
                Hide();
            }
        }
    }

    void OnDestroy()
    {
        // Raised before the target is cleared, so listeners can still read HealthBarTarget.
        if (OnBarRemoved != null)
        {
            OnBarRemoved(this);
        }

        // OnHealthChanged is attached only after a reanimation; removing a handler that is not
        // attached has no effect on a C# event.
        if (m_targetable != null)
        {
            if (m_targetable.Destroyable != null)
            {
                m_targetable.Destroyable.OnHealthChanged -= HandleOnHealthChanged;
                m_targetable.Destroyable.OnDamaged -= HandleOnDamaged;
                m_targetable.Destroyable.OnDestroyed -= HandleOnDestroyed;
                m_targetable.Destroyable.OnHealed -= HandleOnHealed;
                m_targetable.Destroyable.OnReanimated -= HandleOnReanimated;
            }

            if (m_targetable.Protection != null)
            {
                m_targetable.Protection.OnDamaged -= HandleOnProtectionDamaged;
                m_targetable.Protection.OnRegenerate -= HandleOnProtectionRegen;
            }
        }

        m_targetable = null;
        m_targetableTransform = null;
    }

    public static bool CanAttach(Targetable a_targetable)
    {
        // Only enemy targets with both a Destroyable and a Controller get a bar.
        return a_targetable != null && a_targetable.Destroyable != null && a_targetable.Controller != null && a_targetable.Team == TeamType.Enemy;
    }

    /// <summary>
    /// Stores the target and hides the bar; subscription and placement wait for Ready.
    /// </summary>
    public void SetTarget(Targetable a_targetable)
    {
        m_targetable = a_targetable;
        m_barPanel.SnapHide();
        m_visible = false;
    }

    public void Ready()
    {
        // On failure the whole bar object is destroyed, so OnDestroy then raises OnBarRemoved.
        if (FindAttachPoint())
        {
                m_targetable.Destroyable.OnDamaged += HandleOnDamaged;
                m_targetable.Destroyable.OnDestroyed += HandleOnDestroyed;
                m_targetable.Destroyable.OnHealed += HandleOnHealed;
                m_targetable.Destroyable.OnReanimated += HandleOnReanimated;

            if (m_targetable.Protection != null)
            {
                m_targetable.Protection.OnDamaged += HandleOnProtectionDamaged;
                m_targetable.Protection.OnRegenerate += HandleOnProtectionRegen;
            }

            Init();
            AttachToTarget();
        }
        else
        {
            Debug.LogWarning("Unable to find appropriate attach points for Health Bar");
            ObjectUtils.Destroy(gameObject);
        }
    }

    private bool FindAttachPoint()
    {
        // Fails only when the controller has no model. The "parry" attach node is preferred, the
        // model root is the fallback, and an already found transform is kept.
        if (m_targetable.Controller.Model == null)
        {
            return false;
        }

        if (m_targetableTransform == null)
        {
            var model = m_targetable.Controller.Model;
            if (model.HasAttachNode("parry"))
            {
                m_targetableTransform = model.FindAttachNode("parry");
            }
            else
            {
                m_targetableTransform = model.transform;
            }
        }
        
        return true;
    }

    private void Init()
    {
        InitBar();
        m_barPanel.SnapHide();
        m_visible = false;
        m_priorityBar = false;

        // Overrides what InitBar just recorded: health is treated as full whatever the target's
        // real health is.
        m_prevHealth = 1.0f;
        // +infinity marks that no health value has settled yet, which keeps CanBePriority false.
        m_prevHealthValue = float.PositiveInfinity;
        m_prevProtection = 1.0f;
        m_pendingHealth = 1.0f;

        // Forced so the mode is recorded even when it equals the current field value.
        ChangeHealthBarState(BarMode, true);
    }

    private void InitBar()
    {
        // The health fill starts full, while the protection fill uses the real current ratio.
        var curHealth = 1.0f;
        m_barForeground.fillAmount = curHealth;
        m_barHighlight.fillAmount = 0;

        var protection = CurrentProtection;
        m_barProtectionForeground.fillAmount = protection;
        m_barProtectionHighlight.fillAmount = 0;

        m_critHighlight.alpha = 0;

        m_prevHealth = curHealth;
        m_prevProtection = protection;
        m_prevHealthValue = m_targetable.Destroyable.CurrentHealth;
    }

    private void ChangeHealthBarState(HealthBarMode a_newState, bool a_force = false)
    {
        // Only Off does work here, by hiding. The other modes are just recorded and take effect
        // through checks in LateUpdate, UpdateTime and PriorityBar.
        if ((a_newState == m_healthBarMode) && !a_force)
        {
            return;
        }

        switch (a_newState)
        {
            case HealthBarMode.Off:
            {
                Hide();
            }
            break;

            case HealthBarMode.Always_On:
            break;

            case HealthBarMode.Fade_Out:
            break;

            case HealthBarMode.Fade_Out_Health:
            break;
        }

        m_healthBarMode = a_newState;
    }

    private void Show()
    {
        // Showing snaps the panel in instantly, while Hide goes through the panel's own Hide and
        // first kills any running damage highlight tween.
        if (!m_visible)
        {
            m_barPanel.SnapShow();
            m_visible = true;
        }
    }

    private void Hide()
    {
        if (m_visible)
        {
            if (m_highlightTween != null)
            {
                m_highlightTween.destroy();
            }

            m_barPanel.Hide();
            m_visible = false;
        }
    }

    private void AttachToTarget()
    {
        // Positive z means the point is in front of the camera. The cast to int truncates, so a
        // local position of (12.7, -3.4) becomes (12, -3).
        if ((m_targetableTransform != null) && (Camera.main != null) && (UICamera != null))
        {
            var worldTargetPos = m_targetableTransform.position;
            Vector3 pos = NGUIMath.WorldToLocalPoint(worldTargetPos, Camera.main, UICamera, transform);

            Vector3 tempPos = pos;

            // UI doesn't always line up nicely with small movements, do a bit of grid snapping
            if (pos.z > 0)
            {
                pos.z = 0;
                transform.localPosition = new Vector3((int)pos.x, (int)pos.y);
            }
            else
            {
                // A target behind the camera parks the bar at twice the screen height, outside the
                // view.
                transform.localPosition = new Vector3(0, Screen.height * 2, 0);
            }

            if (m_debug)
            {
                Debug.LogFormat("[Attach] targetable:{0}, targetPos:{1}, finalPos:{2}", m_targetableTransform.position,
                    tempPos, pos);
            }
        }
    }

    private void UpdateTime()
    {
        // Other modes use the fixed time. Fade_Out_Health feeds the missing fraction into the
        // curve: health 0.25 gives input 0.75, and a curve output of 0.5 with range (3, 5) gives 3
        // + 2 × 0.5 = 4 s.
        m_scaledInactiveTime = m_inactiveHideTime;

        if (m_healthBarMode == HealthBarMode.Fade_Out_Health)
        {
            var rangeCurveAmount = m_hideRangeCurve.Evaluate(1.0f - CurrentHealth);
            // evaluate how long we should stay visible for
            // using a curve for this
            m_scaledInactiveTime = m_inactiveHideTimeRange.x + (m_inactiveHideTimeRange.y - m_inactiveHideTimeRange.x) * rangeCurveAmount;
        }
    }

    private void HandleOnProtectionRegen(Protection a_protection, int a_amount, bool a_modified)
    {
        // Regeneration reuses the damage path with null container and protection, which that
        // handler never reads. A rise in protection only sets the fill, because UpdateTween draws
        // a highlight on decreases only.
        HandleOnProtectionDamaged(null, null, a_amount);
    }

    /// <summary>
    /// The event time is refreshed even when the bar is off or has no transform; in that case only
    /// the ratio is recorded.
    /// </summary>
    private void HandleOnProtectionDamaged(ICombatEffectContainer a_container, Protection a_protection, int a_amount)
    {
        m_barProtectionForeground.color = m_barProtectionColour.GetCurrentColor();
        m_lastDamageTime = Time.time;

        var currProtection = CurrentProtection;
        if (BarMode == HealthBarMode.Off || (m_targetableTransform == null))
        {
            m_prevProtection = currProtection;
            return;
        }

        UpdateTime();
        Show();

        if (m_protectionHighlightTween != null)
        {
            m_protectionHighlightTween.destroy();
        }

        // At zero, both fills clear with no tween, so the completion callback does not update
        // m_prevProtection.
        if (currProtection <= 0)
        {
            m_barProtectionForeground.fillAmount = 0;
            m_barProtectionHighlight.fillAmount = 0;
        }
        else
        {
            var barColour = m_barProtectionHitColour.GetCurrentColor();
            var fadeEndColour = m_barProtectionHitColour.GetCurrentColor();
            fadeEndColour.a = 0;
            UpdateTween(out m_protectionHighlightTween, m_barProtectionHighlight, m_barProtectionForeground, m_prevProtection, currProtection, barColour, fadeEndColour, OnTargetProtectionReached);
        }
    }

    private void HandleOnHealed(Destroyable a_destroyable, Destroyable.Heal a_heal)
    {
        // Refreshes the hide timer, switches to the heal colour, snaps the fill to the last
        // pending ratio and tweens it to the new ratio over 1 s.
        m_barBackground.color = m_barBGColour.GetCurrentColor();

        m_lastDamageTime = Time.time;

        var currHealth = CurrentHealth;
        if ((BarMode == HealthBarMode.Off) || (m_targetableTransform == null))
        {
            m_prevHealth = currHealth;
            return;
        }

        UpdateTime();

        m_healing = true;
        m_lastHealTime = Time.time;
        SetBarColour(m_barFGHealColour.GetCurrentColor());
        Show();

        if (m_barTween != null)
        {
            m_barTween.destroy();
        }

        if (m_highlightTween != null)
        {
            m_highlightTween.destroy();
        }

        m_barForeground.fillAmount = m_pendingHealth;
        m_pendingHealth = currHealth;

        m_barTween = Go.to(m_barForeground, 1.0f, new GoTweenConfig().floatProp("fillAmount", currHealth));

        m_barHighlight.alpha = 0;
        // Called directly rather than on tween completion, so the health baseline and OnBarUpdated
        // update before the fill animation ends.
        OnTargetHealthReached(null);
    }

    private void HandleOnReanimated(Destroyable a_destroyable)
    {
        // After reanimation the bar waits for the first health change to bring itself back.
        m_targetable.Destroyable.OnHealthChanged += HandleOnHealthChanged;
    }

    private void HandleOnHealthChanged(Destroyable a_destroyable, float a_delta)
    {
        // One-shot: the handler removes itself, reactivates the object deactivated at zero health
        // or destruction, and treats the change as a heal. The handler does not read its default
        // Heal.
        m_targetable.Destroyable.OnHealthChanged -= HandleOnHealthChanged;
        gameObject.SetActive(true);
        HandleOnHealed(a_destroyable, default(Destroyable.Heal));
    }

    private void SetBarColour(Color a_toColour)
    {
        // The colour tween is replaced only when the target colour differs, which avoids
        // restarting the 0.3 s tween every frame from LateUpdate.
        if (m_barForeground.color != a_toColour)
        {
            if (m_barColourTween != null)
            {
                m_barColourTween.destroy();
            }

            m_barColourTween = Go.to(m_barForeground, 0.3f, new GoTweenConfig().colorProp("color", a_toColour));
        }
    }

    private void HandleOnDamaged(Destroyable a_destroyable, Destroyable.Damage a_damage)
    {
        // While the heal colour is active, the foreground keeps it; LateUpdate restores the normal
        // colour once the heal window ends.
        if (!m_healing)
        {
            m_barForeground.color = m_barFGColour.GetCurrentColor();
        }
        m_barBackground.color = m_barBGColour.GetCurrentColor();

        m_lastDamageTime = Time.time;

        var currHealth = CurrentHealth;
        // Recorded before the Off check so a later heal snaps from the real current value.
        m_pendingHealth = currHealth;

        if (BarMode == HealthBarMode.Off || m_targetableTransform == null)
        {
            m_prevHealth = currHealth;
            return;
        }

        UpdateTime();
        Show();

        if (m_highlightTween != null)
        {
            m_highlightTween.destroy();
        }

        if (currHealth <= 0)
        {
            // Deactivating the object also stops LateUpdate until HandleOnHealthChanged
            // reactivates it after a reanimation.
            gameObject.SetActive(false);
        }
        else
        {
            var barColour = !a_damage.Critical ? m_barHitColour.GetCurrentColor() : m_barCritColour.GetCurrentColor();
            var fadeEndColour = m_barHitColour.GetCurrentColor();
            fadeEndColour.a = 0;

            if (a_damage.Critical)
            {
                // The crit marker starts at the pixel where the remaining fill ends. For example,
                // with width 200, previous 0.8 and current 0.5, the position is 100 and the size
                // is 0.3.
                DisplayCrit((currHealth * m_barForeground.width), (m_prevHealth - currHealth));
            }

            if (m_barTween != null)
            {
                // Killing the heal fill tween stops it from overwriting the fill that UpdateTween
                // sets.
                m_barTween.destroy();
            }

            UpdateTween(out m_highlightTween, m_barHighlight, m_barForeground, m_prevHealth, currHealth, barColour, fadeEndColour, OnTargetHealthReached);
        }
    }

    private void HandleOnDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        gameObject.SetActive(false);
    }

    private void UpdateTween(out GoTween a_tween, UISprite a_highlightSprite, UISprite a_foregroundSprite, float a_prevValue, float a_newValue, Color a_startColour, Color a_endColour, Action<AbstractGoTween> a_onComplete)
    {
        // Only a decrease draws a highlight: it covers the lost fraction, starting where the new
        // fill ends. With previous 0.8, new 0.5 and width 200, fill is 0.3 at x = 100. After
        // m_fillDelay it fades to the end colour over m_fillRate, then calls a_onComplete.
        if (a_newValue < a_prevValue)
        {
            a_highlightSprite.alpha = 1;
            a_highlightSprite.fillAmount = a_prevValue - a_newValue;
            var offset = a_newValue * a_foregroundSprite.width;
            a_highlightSprite.transform.localPosition = new Vector3(offset, 0, 0);
            a_highlightSprite.color = a_startColour;
            a_tween = Go.to(a_highlightSprite, m_fillRate, new GoTweenConfig().colorProp("color", a_endColour).setDelay(m_fillDelay).onComplete(a_onComplete));
        }
        else
        {
            // No tween means the completion callback never runs, so the caller's stored previous
            // value stays unchanged.
            a_tween = null;
        }

        a_foregroundSprite.fillAmount = a_newValue;
    }

    private void DisplayCrit(float a_position, float a_size)
    {
        if (m_critHighlightTween != null)
        {
            m_critHighlightTween.destroy();
        }

        if (m_critHighlightScaleTween != null)
        {
            m_critHighlightScaleTween.destroy();
        }

        m_critHighlight.color = m_barCritColour.GetCurrentColor();
        m_critHighlight.alpha = m_critHighlightStartOpacity;

        // a_size is a fraction of the bar, converted here to pixels. The sprite position is its
        // centre, hence a_position plus half the size: 0.3 of 200 gives 60 px centred at 130.
        var size = (a_size * m_barForeground.width);
        m_critHighlight.height = m_barForeground.height;
        m_critHighlight.width = (int)size;
        m_critHighlight.transform.localPosition = new Vector3(a_position + size / 2f, 0, 0);

        var expandedHeight = m_critHighlight.height + m_critEffectScale;
        var expandedWidth = m_critHighlight.width + m_critEffectScale;

        // A non-positive scale time applies the expanded size at once instead of tweening it.
        if (m_critEffectScaleTime <= 0)
        {
            m_critHighlight.height = expandedHeight;
            m_critHighlight.width = expandedWidth;
        }
        else
        {
            m_critHighlightScaleTween = Go.to(m_critHighlight, m_critEffectScaleTime, new GoTweenConfig()
                .intProp("height", expandedHeight)
                .intProp("width", expandedWidth)
                .setEaseType(m_critEffectScaleEase)
                .setTimeScale(1));
        }

        // The fade to transparent starts 0.1 s after the crit, running alongside any scale tween.
        m_critHighlightTween = Go.to(m_critHighlight, m_critEffectFadeTime, new GoTweenConfig()
            .floatProp("alpha", 0)
            .setEaseType(m_critEffectFadeEase)
            .setDelay(0.1f)
            .setTimeScale(1));
    }

    private void OnTargetHealthReached(AbstractGoTween obj)
    {
        // Sets the baseline the next damage highlight starts from, and the finite raw value that
        // CanBePriority needs.
        m_prevHealthValue = m_targetable.Destroyable.CurrentHealth;
        m_prevHealth = CurrentHealth;

        if (OnBarUpdated != null)
        {
            OnBarUpdated(this);
        }
    }

    private void OnTargetProtectionReached(AbstractGoTween obj)
    {
        // Reached only through a protection highlight tween, which only runs after a protection
        // drop that leaves some protection.
        m_prevProtection = m_targetable.Protection.HealthRatio;
    }
}
