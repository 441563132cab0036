/*
 * Runs the combat HUD. When an encounter finishes transitioning in, or a caller forces it, it
 * splits the encounter's health-bar AIs into bosses, friendlies and enemies. It attaches
 * indicators and binds each list to a fixed pool of bar widgets, then shows itself. From Awake to
 * OnDestroy it listens for damage, heal, protection and miss events and spawns floating text above
 * the affected transform. Between Show and Hide it also shows the player's gold, food and fame
 * changes. It owns the per-target floating health bars and, in one bar mode, flags the
 * lowest-health ones as priority.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CombatHUD : MonoBehaviour
{
    /// <summary>
    /// Indicators handed to controllers: the boss one goes to a boss whose health bar is not
    /// combined, the revive one goes to companions.
    /// </summary>
    [System.Serializable]
    public class IndicatorData
    {
        // Bosses
        public Indicator bossIndicator;
        // Companions
        public Indicator companionReviveIndicator;
    }

    [SerializeField] private Transition m_transition;
    [SerializeField] private UICombatTimer m_timer;
    [SerializeField] private BossHealthBar[] m_bossHealthBars;
    [SerializeField] private HealthBar[] m_friendlyHealthBars;
    [SerializeField] private EnemyHealthBar[] m_enemyHealthBars;
    [SerializeField] private IndicatorData m_indicators;
    [SerializeField] private FloatingHealthBar m_floatingHealthBarPrefab;
    [SerializeField] private Transform m_floatingHealthBarContainer;
    [SerializeField] private PlayerRadialStatUI[] m_radialStatItems;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy only if it still points at this HUD.
    /// </summary>
    public static CombatHUD Instance = null;

    private int m_combatTier;
    private bool m_isShowing;

    /// <summary>
    /// Filled by DoTransitionIn and passed to every boss bar; the same list object is cleared and
    /// reused for each encounter.
    /// </summary>
    private List<AI> m_bosses = new List<AI>();
    private List<FloatingHealthBar> m_floatingHealthBars = new List<FloatingHealthBar>();
    /// <summary>
    /// Scratch buffer for RefreshBarVisibility, reused across calls instead of being allocated each
    /// time.
    /// </summary>
    private List<FloatingHealthBar> m_sortedFloatingHealthBars = new List<FloatingHealthBar>();

    public bool IsShowing { get { return m_isShowing; } }

    private void Awake()
    {
        Instance = this;

        // These are static events, so the matching removals in OnDestroy stop them from holding
        // and calling a destroyed HUD.
        CombatEncounter.OnTransitionInComplete += OnCombatEncounterTransitionInComplete;
        Destroyable.OnDestroyableDamaged += OnDestroyableDamaged;
        Destroyable.OnDestroyableHealed += OnDestroyableHealed;
        Protection.OnProtectionDamaged += OnProtectionDamaged;
        ActionMelee.OnPlayerMissed += OnPlayerAttackMiss;
    }

    private void OnDestroy()
    {
        CombatEncounter.OnTransitionInComplete -= OnCombatEncounterTransitionInComplete;
        Destroyable.OnDestroyableDamaged -= OnDestroyableDamaged;
        Destroyable.OnDestroyableHealed -= OnDestroyableHealed;
        Protection.OnProtectionDamaged -= OnProtectionDamaged;
        ActionMelee.OnPlayerMissed -= OnPlayerAttackMiss;

        // Another HUD may already have replaced Instance in its own Awake; only clear the
        // reference if it is still this one.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private void RegisterEvents()
    {
        // Removing first keeps repeated Show calls from stacking duplicate handlers, since C#
        // delegates accept the same handler twice.
        DeregisterEvents();

        // Without a Player, no stat subscriptions are made, so no gold, food or fame text appears
        // for this showing.
        if (Player.Instance != null)
        {
            PlayerGoldStat gold = Player.Instance.Gold;
            gold.OnQueueUpdated += OnPlayerGoldUpdated;

            PlayerFoodStat food = Player.Instance.Food;
            food.OnQueueUpdated += OnPlayerFoodUpdated;

            PlayerFameStat fame = Player.Instance.Fame;
            fame.OnQueueUpdated += OnPlayerFameUpdated;
        }
    }

    private void DeregisterEvents()
    {
        // Removing a handler that was never added is a no-op in C#, so this is fine to call before
        // any RegisterEvents.
        if (Player.Instance != null)
        {
            PlayerGoldStat gold = Player.Instance.Gold;
            gold.OnQueueUpdated -= OnPlayerGoldUpdated;

            PlayerFoodStat food = Player.Instance.Food;
            food.OnQueueUpdated -= OnPlayerFoodUpdated;

            PlayerFameStat fame = Player.Instance.Fame;
            fame.OnQueueUpdated -= OnPlayerFameUpdated;
        }
    }

    public void ManualTransitionIn(CombatEncounter a_combatEncounter)
    {
        DoTransitionIn(a_combatEncounter);
    }

    public void ManualCleanUp()
    {
        // Resets every widget pool by binding null. Each floating bar is unhooked before it is
        // destroyed, so no bar keeps delegates back into this HUD, and then both lists are
        // emptied.
        m_timer.Hidden = true;

        for (int i = 0; i < m_bossHealthBars.Length; ++i)
        {
            m_bossHealthBars[i].Init(null, true);
        }

        for (int i = 0; i < m_friendlyHealthBars.Length; ++i)
        {
            m_friendlyHealthBars[i].Init(null);
        }

        for (int i = 0; i < m_enemyHealthBars.Length; ++i)
        {
            m_enemyHealthBars[i].Init(null);
        }

        for (int i = 0; i < m_floatingHealthBars.Count; ++i)
        {
            var floatingHealthBar = m_floatingHealthBars[i];

            floatingHealthBar.OnBarRemoved -= HandleOnBarRemoved;
            floatingHealthBar.OnBarUpdated -= HandleOnBarUpdated;

            ObjectUtils.Destroy(floatingHealthBar.gameObject);
        }

        m_floatingHealthBars.Clear();
        m_sortedFloatingHealthBars.Clear();
    }

    public void ManualSetUp()
    {
        foreach(var stat in m_radialStatItems)
        {
            stat.Init();
        }
    }

    public void SetBossHealthBarVisible(bool a_visible)
    {
        // Only the first boss bar is affected; the rest keep their state.
        m_bossHealthBars[0].SetVisible(a_visible);
    }

    public void SetHealthBarVisible(int a_index, bool a_visible)
    {
        // a_index must be within m_friendlyHealthBars.
        m_friendlyHealthBars[a_index].SetVisible(a_visible);
    }

    private void OnCombatEncounterTransitionInComplete(CombatEncounter a_combatEncounter)
    {
        DoTransitionIn(a_combatEncounter);
    }

    private void DoTransitionIn(CombatEncounter a_combatEncounter)
    {
        // When a boss-battle manager exists, companions get no revive indicator.
        bool hasBossMinigame = BossBattleManager.Instance != null;

        // Sorted by class, highest first, so the boss picked below is the highest-class AI flagged
        // as boss.
        List<AI> ais = a_combatEncounter.AIWithHealthBars.OrderByDescending(a => a.Ref.Class).ToList();

        AI boss = ais.FirstOrDefault(a => a.Ref.Boss);

        m_bosses.Clear();

        if (boss != null)
        {
            // For a combined bar, every AI sharing the boss's Ref moves into m_bosses. The loop
            // runs backwards so RemoveAt doesn't skip entries. For example, with [A,B,C] where A
            // and C share the Ref, C is taken at i=2 and A at i=0, leaving m_bosses = [C,A] and
            // ais = [B].
            if (boss.Ref.CombineHealthBar)
            {
                for (int i = ais.Count - 1; i >= 0; --i)
                {
                    if (ais[i].Ref == boss.Ref)
                    {
                        m_bosses.Add(ais[i]);
                        ais.RemoveAt(i);
                    }
                }
            }
            else
            {
                // For a separate bar, only this one boss is pulled out and given the boss
                // indicator.
                Controller controller = boss.GetComponent<Controller>();

                if (controller != null)
                {
                    controller.AddIndicator(m_indicators.bossIndicator);
                }

                ais.Remove(boss);
                m_bosses.Add(boss);
            }
        }

        // Friendlies are the remaining Player-team AIs, ordered by sort priority from highest
        // down. OrderByDescending is stable, so ties keep the class order from above. Every AI
        // here needs a Targetable component.
        List<AI> friendlyAIs = ais.Where(ai => ai.GetComponent<Targetable>().Team == TeamType.Player).OrderByDescending(ai => GetHealthBarSortPriority(ai)).ToList();

        if (hasBossMinigame == false)
        {
            for (int i = 0; i < friendlyAIs.Count; ++i)
            {
                AI friendlyAI      = friendlyAIs[i];
                Controller control = friendlyAI.GetComponent<Controller>();

                if (control != null && control.CreatureType == CreatureType.Companion)
                {
                    CompanionRef companionRef = friendlyAI.Ref.GetComponent<CompanionRef>();

                    if (companionRef != null && companionRef.HideCompanionIndicators == false)
                    {
                        control.AddIndicator(m_indicators.companionReviveIndicator);
                    }
                }
            }
        }

        // Every team other than Player counts as enemy here.
        List<AI> enemyAIs = ais.Where(ai => ai.GetComponent<Targetable>().Team != TeamType.Player).OrderByDescending(ai => GetHealthBarSortPriority(ai)).ToList();

        for (int i = 0; i < enemyAIs.Count; ++i)
        {
            AI enemyAI = enemyAIs[i];
            Controller control = enemyAI.GetComponent<Controller>();

            if (control != null && enemyAI.Indicator != null)
            {
                control.AddIndicator(enemyAI.Indicator);
            }
        }

        if (m_timer != null)
        {
            // The combat timer is hidden whenever there is a boss.
            m_timer.Hidden = boss != null;
        }

        for (int i = 0; i < m_bossHealthBars.Length; ++i)
        {
            // Every boss bar receives the same m_bosses list, or null when there is no boss.
            m_bossHealthBars[i].Init(boss != null ? m_bosses : null, true);
        }

        for (int i = 0; i < m_friendlyHealthBars.Length; ++i)
        {
            HealthBar healthBar = m_friendlyHealthBars[i];
            // Bar i binds to friendly i. With 3 bars and 2 friendlies, bar 2 gets null; friendlies
            // beyond the bar count get no bar.
            healthBar.Init(i < friendlyAIs.Count ? friendlyAIs[i].GetComponent<Destroyable>() : null);
        }

        for (int i = 0; i < m_enemyHealthBars.Length; ++i)
        {
            EnemyHealthBar healthBar = m_enemyHealthBars[i];
            healthBar.Init(i < enemyAIs.Count ? enemyAIs[i].GetComponent<Destroyable>() : null);
        }

        foreach(var stat in m_radialStatItems)
        {
            stat.Init();
        }

        // Floating bars added before the transition are readied here.
        ReadyFloatingHealthBars();

        Show();
    }

    // Bigger priority means top top
    private int GetHealthBarSortPriority(AI a_ai)
    {
        // Only companions and dealers whose Ref has a CompanionRef get a real priority. All others
        // get -1, which sorts them after any entry with priority 0 or above.
        Controller controller = a_ai.GetComponent<Controller>();

        if (controller == null || (controller.CreatureType != CreatureType.Companion && controller.CreatureType != CreatureType.Dealer))
        {
            return -1;
        }

        CompanionRef companion = a_ai.Ref.GetComponent<CompanionRef>();

        if (companion == null)
        {
            return -1;
        }

        return companion.HealthBarSortPriority;
    }

    public float Show()
    {
        // Stat events are subscribed only while shown. The return value is the transition's
        // duration, or 0 without a transition.
        RegisterEvents();

        m_isShowing = true;

        if (m_transition != null)
        {
            return m_transition.SetAutoShow();
        }

        return 0f;
    }

    public float Hide()
    {
        // Order matters: stat listeners are dropped and radial stats cleaned up before
        // ManualCleanUp nulls the bars and destroys the floating ones.
        DeregisterEvents();

        foreach(var stat in m_radialStatItems)
        {
            stat.PostCombatCleanup();
        }

        ManualCleanUp();

        m_isShowing = false;

        if (m_transition != null)
        {
            return m_transition.SetAutoHide();
        }
        else
        {
            // Without a transition, friendly and boss bars are hidden directly; enemy bars are
            // only reset by ManualCleanUp.
            for (int i = 0; i < m_friendlyHealthBars.Length; ++i)
            {
                m_friendlyHealthBars[i].SetVisible(false);
            }

            for (int i = 0; i < m_bossHealthBars.Length; ++i)
            {
                m_bossHealthBars[i].SetVisible(false);
            }
        }

        return 0f;
    }

    private void OnDestroyableDamaged(Destroyable a_destroyable, Destroyable.Damage a_damage, bool a_kill)
    {
        // A killing blow whose damage meets or exceeds the remaining health produces no number.
        if (a_kill && a_destroyable.CurrentHealth <= a_damage.Amount)
        {
            return;
        }

        Targetable targetable = a_destroyable.GetComponent<Targetable>();

        if (targetable == null)
        {
            return;
        }

        // Only Enemy and Player teams get damage text.
        if (targetable.Team != TeamType.Enemy && targetable.Team != TeamType.Player)
        {
            return;
        }
        
        int damage = (int)Mathf.RoundToInt(a_damage.Amount);

        if (targetable.Team == TeamType.Enemy)
        {
            // Enemy hits of 0.2 or less are ignored.
            if (a_damage.Amount <= 0.2f)
            {
                return;
            }

            // only show floating text if damage is from the player or a bear trap

            Targetable source = a_damage.Container.Source;

            if (source.GetComponent<PlayerController>() == null && source.GetComponent<Fentera.Traps.BearTrap>() == null)
            {
                return;
            }
        }
        else if (targetable.Team == TeamType.Player)
        {
            // Player-team targets other than the player, such as companions, get no text.
            if (targetable.GetComponent<PlayerController>() == null)
            {
                return;
            }

            // Player damage is the drop in displayed, rounded-up health. With health 10.4, a 0.3
            // hit gives 11 - 11 = 0 and is skipped, while a 0.5 hit gives 11 - 10 = 1.
            float  adjustedHealth = a_destroyable.CurrentHealth;
            int    newHealth      = Mathf.CeilToInt(adjustedHealth - a_damage.Amount);
            damage = Mathf.CeilToInt(adjustedHealth) - newHealth;

            if (damage <= 0)
            {
                return;
            }
        }

        // Enemy damage that rounds to 0, such as 0.3, is shown as 1.
        damage = Mathf.Max(damage, 1);

        string message = damage.ToString();

        if (targetable.Team == TeamType.Player)
        {
            message = "-" + message;
        }

        // The player keeps PlayerDamage; for enemies, Shielded wins over Critical.
        var category = FloatingText.Category.PlayerDamage;

        if (targetable.Team == TeamType.Enemy)
        {
            if (a_damage.Shielded)
            {
                category = FloatingText.Category.EnemyShielded;
            }
            else
            {
                category = a_damage.Critical ? FloatingText.Category.EnemyCritical : FloatingText.Category.EnemyDamage;
            }
        }

        ShowFloatingText(a_destroyable.transform, message, category, 2f);
    }

    private void OnPlayerAttackMiss(PlayerController a_controller)
    {
        var category = FloatingText.Category.PlayerDamage;
        // The miss text is localised through the string library and placed above the attacking
        // player.
        ShowFloatingText(a_controller.transform, UIStrings.Instance.CombatFloatingTextMiss.GetValue(UIManager.StringLibrary), category, 2f);
    }

    private void OnDestroyableHealed(Destroyable a_destroyable, Destroyable.Heal a_heal, bool a_modified)
    {
        Targetable targetable = a_destroyable.GetComponent<Targetable>();

        if (targetable == null)
        {
            return;
        }

        // Heal text is shown only for Player-team targets.
        if (targetable.Team != TeamType.Player)
        {
            return;
        }

        string message = ((int)Mathf.RoundToInt(a_heal.Amount)).ToString();
        var category = targetable.Team == TeamType.Enemy ? FloatingText.Category.EnemyHeal : FloatingText.Category.PlayerHeal;

        ShowFloatingText(a_destroyable.transform, message, category, 2f);
    }

    private void OnProtectionDamaged(Protection a_protection, int a_amount, bool a_modified)
    {
        Targetable targetable = a_protection.GetComponent<Targetable>();

        if (targetable == null)
        {
            return;
        }

        // Protection damage is shown only on enemies, using the critical style.
        if (targetable.Team != TeamType.Enemy)
        {
            return;
        }

        string message = ((int)Mathf.RoundToInt(a_amount)).ToString();
        var category = FloatingText.Category.EnemyCritical;

        ShowFloatingText(a_protection.transform, message, category, 2f);
    }

    private void ShowFloatingText(Transform a_transform, string a_message, FloatingText.Category a_category, float a_yOffset = 0f)
    {
        // Without a FloatingTextManager the message is logged and dropped.
        if (FloatingTextManager.Instance == null)
        {
            Debug.Log("CombatHUD->ShowFloatingText() - FloatingTextManager.Instance is null; cannot display message (" + a_message + ")");
            return;
        }

        // a_yOffset lifts the text straight up in world space from the target's position.
        FloatingText floatingText = FloatingTextManager.Instance.Create(a_category, a_transform.position + new Vector3(0f, a_yOffset, 0f));
        floatingText.Text = a_message;
    }

    private void OnPlayerGoldUpdated(StatModification a_mod, int a_diff)
    {
        // A zero change is ignored. Positive changes get an explicit "+", while negatives already
        // carry their "-" from ToString, so +5 shows "+5" and -3 shows "-3".
        if (Player.Instance != null && Player.Instance.PlayerController != null && a_diff != 0)
        {
            ShowFloatingText(Player.Instance.PlayerController.transform, (a_diff > 0 ? "+" : string.Empty) + Mathf.RoundToInt(a_diff).ToString(), FloatingText.Category.GoldStat, 2f);
        }
    }

    private void OnPlayerFoodUpdated(StatModification a_mod, int a_diff)
    {
        if (Player.Instance != null && Player.Instance.PlayerController != null && a_diff != 0)
        {
            ShowFloatingText(Player.Instance.PlayerController.transform, (a_diff > 0 ? "+" : string.Empty) + Mathf.RoundToInt(a_diff).ToString(), FloatingText.Category.FoodStat, 2f);
        }
    }

    private void OnPlayerFameUpdated(StatModification a_mod, int a_diff)
    {
        if (Player.Instance != null && Player.Instance.PlayerController != null && a_diff != 0)
        {
            ShowFloatingText(Player.Instance.PlayerController.transform, (a_diff > 0 ? "+" : string.Empty) + Mathf.RoundToInt(a_diff).ToString(), FloatingText.Category.FameStat, 2f);
        }
    }

    public void AddFloatingHealthBar(Targetable a_targetable)
    {
        // At most one bar per target, and only for targets FloatingHealthBar accepts.
        if (FloatingHealthBar.CanAttach(a_targetable) && !HasHealthBar(a_targetable))
        {
            // The bar is created under the container and stays in m_floatingHealthBars until it
            // raises OnBarRemoved or ManualCleanUp runs.
            FloatingHealthBar floatingHealthBar = ObjectUtils.Instantiate(m_floatingHealthBarPrefab, m_floatingHealthBarContainer);

            floatingHealthBar.SetTarget(a_targetable);
            floatingHealthBar.OnBarRemoved += HandleOnBarRemoved;
            floatingHealthBar.OnBarUpdated += HandleOnBarUpdated;
            
            m_floatingHealthBars.Add(floatingHealthBar);
        }
    }

    /// <summary>
    /// Linear scan over all current floating bars.
    /// </summary>
    private bool HasHealthBar(Targetable a_targetable)
    {
        foreach (var bar in m_floatingHealthBars)
        {
            if (bar.HealthBarTarget == a_targetable)
                return true;
        }

        return false;
    }

    private void HandleOnBarRemoved(FloatingHealthBar a_bar)
    {
        // The bar is unhooked and dropped, then priorities are recomputed so another bar can take
        // its slot.
        a_bar.OnBarRemoved -= HandleOnBarRemoved;
        a_bar.OnBarUpdated -= HandleOnBarUpdated;
        m_floatingHealthBars.Remove(a_bar);
        RefreshBarVisibility();
    }

    private void ReadyFloatingHealthBars()
    {
        foreach (var bar in m_floatingHealthBars)
            bar.Ready();
    }

    private void HandleOnBarUpdated(FloatingHealthBar a_bar)
    {
        RefreshBarVisibility();
    }

    private void RefreshBarVisibility()
    {
        // Only in Fade_Out_Most mode; in other modes the PriorityBar flags are left untouched.
        // Bars are sorted by PrevHealth from lowest up, and the first s_numBarsToDisplay eligible
        // ones are flagged. For example, with a limit of 2 and healths 10 (ineligible), 30 and 50,
        // the 30 and 50 bars become priority.
        if (FloatingHealthBar.BarMode == FloatingHealthBar.HealthBarMode.Fade_Out_Most)
        {
            m_sortedFloatingHealthBars.Clear();
            m_sortedFloatingHealthBars.AddRange(m_floatingHealthBars);
            m_sortedFloatingHealthBars.Sort((FloatingHealthBar a, FloatingHealthBar b) => {
                return a.PrevHealth.CompareTo(b.PrevHealth);
            });

            int numDisplayed = 0;

            for (int i = 0; i < m_sortedFloatingHealthBars.Count; ++i)
            {
                if (numDisplayed < FloatingHealthBar.s_numBarsToDisplay && m_sortedFloatingHealthBars[i].CanBePriority)
                {
                    m_sortedFloatingHealthBars[i].PriorityBar = true;
                    ++numDisplayed;
                }
                else
                {
                    m_sortedFloatingHealthBars[i].PriorityBar = false;
                }
            }
        }
    }
}
