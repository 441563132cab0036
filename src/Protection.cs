/*
 * Gives a Controller a breakable layer of armour that is counted in hits. Only hits whose id
 * contains "flurry" reduce Health; other qualifying hits are reported as absorbed. While intact,
 * the armour sits in the controller's Armor list and scales incoming controller damage. It can
 * also predict whether a batch of hits would break it and filters stimuli for the Actor. Breaking
 * removes it from the list; regeneration re-adds it. Events are raised both on per-instance
 * properties and on static delegates shared by every instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class Protection : MonoBehaviour, IArmored
{
    public delegate void OnDamageDelegate(Protection a_protection, int a_amount, bool a_modified);

    public delegate void ProtectionEffectedDelegate(Protection a_protection, ICombatEffectContainer a_container);

    public delegate void OnDamagedByDelegate(ICombatEffectContainer a_container, Protection a_protection, int a_amount);

    public delegate void ProtectionDelegate(Protection a_protection);

    public delegate void BrokenDelegate(ICombatEffectContainer a_container, Protection a_protection);

    [SerializeField]
    private int m_regenAmount = 1;

    [SerializeField]
    private EffectSet m_effectSet;

    [SerializeField]
    private EffectSet m_brimstoneEffectSet;

    /// <summary>
    /// Applied to controller damage only while the armour is intact; left at 0, intact armour
    /// reduces that damage to 0.
    /// </summary>
    [SerializeField]
    private float m_damageInMultiplier;

    /// <summary>
    /// Seconds without a flurry hit between regeneration ticks; 0 or less turns periodic
    /// regeneration off.
    /// </summary>
    [SerializeField]
    private float m_regenTime;

    /// <summary>
    /// Copied into m_removeArmor, so the first Update breaks the armour that Awake added.
    /// </summary>
    [SerializeField]
    private bool m_startBroken;

    private CombatFilter m_filter;

    private Controller m_controller;

    private Actor m_actor;

    private Destroyable m_destroyable;

    private Targetable m_targetable;

    private ProtectionAttachments m_attachments;

    /// <summary>
    /// Not clamped at InitialHealth, so Health can go negative.
    /// </summary>
    private int m_hitsTaken;

    private float m_regenTimerStart;

    private int m_initialHealth = -1;
    /// <summary>
    /// Set on the frame the armour breaks and cleared by the next Update; while it is set, Broken
    /// stays false.
    /// </summary>
    private bool m_breakNextFrame;

    private bool m_removeArmor;

    private EffectSet m_overrideEffectSet = null;

    public static OnDamageDelegate OnProtectionDamaged;

    public static ProtectionDelegate OnProtectionDamageAbsorbed;

    public static OnDamageDelegate OnProtectionRegen;

    public static BrokenDelegate OnProtectionBroken;

    public int InitialHealth
    {
        get
        {
            // -1 marks the threshold as not fetched yet; it is read once from CombatManager and
            // then kept.
            if (m_initialHealth < 0)
            {
                m_initialHealth = CombatManager.Instance.GetFlurryThreshold(m_controller);
            }

            return m_initialHealth;
        }
    }

    public ProtectionEffectedDelegate OnAbsorbed { get; set; }

    public OnDamagedByDelegate OnDamaged { get; set; }

    public OnDamageDelegate OnRegenerate { get; set; }

    public BrokenDelegate OnBroken { get; set; }

    private bool Broken
    {
        // During the frame of breaking, hits and stimuli are still treated as against intact
        // armour.
        get { return (!m_breakNextFrame && Health <= 0); }
    }

    public int Health
    {
        get { return InitialHealth - m_hitsTaken; }
    }

    public float HealthRatio
    {
        get
        {
            // If InitialHealth is 0, this float division gives NaN or infinity rather than
            // throwing.
            return (float) Health / (float) InitialHealth;
        }
    }

    public Controller Controller
    {
        get { return m_controller; }
    }

    private void Awake()
    {
        // Brimstone spawns use the brimstone effect set. Only the chosen set is initialised, and
        // it can be null.
        AISpawner spawner = GetComponent<AI>().Spawner;
        if(spawner != null && spawner.Brimstone)
        {
            if (m_brimstoneEffectSet != null)
            {
                m_brimstoneEffectSet.Init();
            }
            
            m_overrideEffectSet = m_brimstoneEffectSet;
        }
        else
        {
            if (m_effectSet != null)
            {
                m_effectSet.Init();
            }
            
            m_overrideEffectSet = m_effectSet;
        }
        
        m_controller = GetComponent<Controller>();
        // Needs m_controller and m_overrideEffectSet already set, because AddArmor hands the
        // effect set to the controller.
        AddArmor();

        m_controller.OnHitBy += OnHitBy;
        m_controller.ModifyDamageIn += ModifyDamageIn;
        m_controller.WillHitsBreakArmor += WillHitsBreakArmor;
        m_destroyable = GetComponent<Destroyable>();

        m_targetable = GetComponent<Targetable>();

        m_actor = GetComponent<Actor>();
        if (m_actor != null)
        {
            m_actor.IsStimulusValid.Add(IsStimulusValid);
        }
        
        Model model = m_controller.Model;
        if (model != null)
        {
            m_attachments = model.GetComponent<ProtectionAttachments>();
        }
        m_removeArmor = m_startBroken;
    }

    private void AddArmor()
    {
        // The Contains check keeps repeated regens from adding duplicate entries.
        if (!m_controller.Armor.Contains(this))
        {
            m_controller.Armor.Add(this);
            m_controller.SetOverrideEffectSet(m_overrideEffectSet);
        }
    }

    private void BreakArmor()
    {
        m_controller.Armor.Remove(this);
        m_controller.ClearOverrideEffectSet();
    }

    private void OnDestroy()
    {
        // Also clears the controller's override effect set, even if the armour was already broken.
        BreakArmor();

        m_controller.OnHitBy -= OnHitBy;
        m_controller.ModifyDamageIn -= ModifyDamageIn;
        m_controller.WillHitsBreakArmor -= WillHitsBreakArmor;

        if (m_actor != null)
        {
            m_actor.IsStimulusValid.Remove(IsStimulusValid);
        }
    }

    private void Update()
    {
        if (m_destroyable.IsDead)
        {
            return;
        }

        if (m_removeArmor)
        {
            m_removeArmor = false;
            m_hitsTaken = InitialHealth;
            BreakArmor();
        }
        else if (Health > 0 && Health < InitialHealth && m_regenTime > 0 && (Time.time - m_regenTimerStart) >= m_regenTime)
        {
            // Example: InitialHealth 10, m_hitsTaken 4, m_regenAmount 1, m_regenTime 3 gives
            // Health 7, then 8 after 3 s without flurry hits, and so on up to 10. The Health > 0
            // condition means broken armour never regenerates here; only FullRegen restores it.
            m_hitsTaken -= m_regenAmount;
            if (m_hitsTaken < 0)
            {
                m_hitsTaken = 0;
            }
            m_regenTimerStart = Time.time;
            OnRegen(m_regenAmount, true);
        }
        
        // Runs after the regen check, so the break flag lasts exactly one Update.
        if (m_breakNextFrame)
        {
            m_breakNextFrame = false;
        }
    }

    private void OnHitBy(Hit a_hit)
    {
        if (Broken || m_destroyable.Invulnerable > 0)
        {
            return;
        }

        // These ids never damage or get absorbed; a plain "hit" id falls through to the absorb
        // branch.
        if (a_hit.Id == "protection_absorbed" || a_hit.Id == "stagger" || a_hit.Id == "block" || a_hit.Id == "interrupt")
        {
            return;
        }
        if (a_hit.Id.Contains("flurry"))
        {
            // The base cost is the effect's multiplier. The source's outgoing modifier adjusts it
            // (unless the effect opts out), then this controller's incoming modifier does.
            float modifiedDamage = a_hit.Effect.FlurryDamageMultiplier;

            float damage = modifiedDamage;
            
            Controller flurrySourceController;

            if (!a_hit.Effect.IgnoreFlurryModifierOuts)
            {
                flurrySourceController = a_hit.Effect.Container.Source.GetComponent<Controller>();

                if (flurrySourceController != null && flurrySourceController.ModifyProtectionDamageOut != null)
                {
                    flurrySourceController.ModifyProtectionDamageOut(a_hit.Effect.Container, a_hit.Target, ref modifiedDamage);
                }
            }

            if (m_controller.ModifyProtectionDamageIn != null)
            {
                m_controller.ModifyProtectionDamageIn(a_hit.Effect.Container, a_hit.Target, ref modifiedDamage);
            }

            // Example: base 1.0 modified to 2.4 rounds to 2 against 1, so 2 hits are taken and the
            // static event reports modified as true.
            int intModifiedAmount = Mathf.RoundToInt(modifiedDamage);
            int intOriginalAmount = Mathf.RoundToInt(damage);
            m_hitsTaken += intModifiedAmount;

            if (OnDamaged != null)
            {
                OnDamaged(a_hit.Effect.Container, this, intModifiedAmount);
            }

            if (OnProtectionDamaged != null)
            {
                OnProtectionDamaged(this, intModifiedAmount, (intModifiedAmount != intOriginalAmount));
            }

            if (m_attachments != null)
            {
                // Attachments get 0 instead of a negative ratio once Health drops to 0 or below.
                float healthRatio = 0.0f;
                if (Health > 0)
                {
                    healthRatio = (float) Health/ (float) InitialHealth;
                }
                m_attachments.UpdateAttachments(healthRatio);
            }

            if (Health <= 0)
            {
                BreakArmor();

                // Keeps Broken false until the next Update, so later hits this frame still count.
                m_breakNextFrame = true;
                
                if (OnBroken != null)
                {
                    OnBroken(a_hit.Effect.Container, this);
                }
                if (OnProtectionBroken != null)
                {
                    OnProtectionBroken(a_hit.Effect.Container, this);
                }
            }

            // Each flurry hit restarts the regeneration wait.
            if (m_regenTime > 0.0f)
            {
                m_regenTimerStart = Time.time;
            }
        }
        else
        {
            // Absorb events fire only for effects that CombatUtils allows to affect protection.
            if (!CombatUtils.CanAffectProtection(a_hit.Effect.Container as CombatEffect))
            {
                return;
            }

            if (OnAbsorbed != null)
            {
                OnAbsorbed(this, a_hit.Effect.Container);
            }

            if (OnProtectionDamageAbsorbed != null)
            {
                OnProtectionDamageAbsorbed(this);
            }
        }
    }

    private bool IsStimulusValid(Stimulus a_stimulus)
    {
        // Broken armour and non-hit stimuli pass.
        if (Broken)
        {
            return true;
        }
        StimulusHit hitStimulus = a_stimulus as StimulusHit;

        if (hitStimulus == null)
        {
            return true;
        }

        Targetable spellTargetable = hitStimulus.Effect.Source;

        // Hits whose source is this object's own Targetable always pass.
        if (!ReferenceEquals(spellTargetable, null) && ReferenceEquals(spellTargetable, m_targetable))
        {
            return true;
        }

        // Other hits pass only with one of these ids, so an unlisted id from another source is
        // rejected while the armour holds.
        return hitStimulus.Id == "protection_absorbed" ||
               hitStimulus.Id == "hit" ||
               hitStimulus.Id == "stagger" ||
               hitStimulus.Id == "block" ||
               hitStimulus.Id == "interrupt" ||
               hitStimulus.Id.Contains("flurry");
    }

    /// <summary>
    /// Repeats OnHitBy's flurry cost calculation without changing m_hitsTaken.
    /// </summary>
    private bool WillHitsBreakArmor(List<Hit> a_hits)
    {
        if (Broken)
        {
            return false;
        }

        int flurryDamage = 0;
        foreach (Hit hit in a_hits)
        {
            if (hit.Id == "protection_absorbed" || hit.Id == "stagger" || hit.Id == "block" || hit.Id == "interrupt")
            {
                continue;
            }
            if (hit.Id.Contains("flurry"))
            {
                float modifiedDamage = hit.Effect.FlurryDamageMultiplier;

                Controller flurrySourceController;

                if (!hit.Effect.IgnoreFlurryModifierOuts)
                {
                    flurrySourceController = hit.Effect.Container.Source.GetComponent<Controller>();

                    if (flurrySourceController != null && flurrySourceController.ModifyProtectionDamageOut != null)
                    {
                        flurrySourceController.ModifyProtectionDamageOut(hit.Effect.Container, hit.Target, ref modifiedDamage);
                    }
                }

                if (m_controller.ModifyProtectionDamageIn != null)
                {
                    m_controller.ModifyProtectionDamageIn(hit.Effect.Container, hit.Target, ref modifiedDamage);
                }

                int intModifiedAmount = Mathf.RoundToInt(modifiedDamage);
                flurryDamage += intModifiedAmount;
            }
        }

        // Example: InitialHealth 5, m_hitsTaken 3 and two flurry hits costing 1 each give 5 - (3 +
        // 2) = 0, so the result is true.
        return (InitialHealth - (m_hitsTaken + flurryDamage)) <= 0;
    }

    private void ModifyDamageIn(ICombatEffectContainer a_container, Targetable a_target, ref float a_controllerDamage,
        Destroyable.DamageType a_damageType, bool a_blocked)
    {
        if (Broken)
        {
            return;
        }

        // Scales the damage to the controller, not the armour's own hit count.
        a_controllerDamage = a_controllerDamage * m_damageInMultiplier;
    }

    public void FullRegen(bool a_updateAttachments)
    {
        // The reported amount is the full InitialHealth, even if fewer hits were actually
        // restored.
        int totalAmount = InitialHealth;
        m_hitsTaken = 0;
        OnRegen(totalAmount, a_updateAttachments);
    }

    private void OnRegen(int a_amount, bool a_updateAttachments)
    {
        // Re-adds the armour to the Armor list and reapplies its effect set, so regenerating
        // broken armour restores it; both regen events report modified as false.
        AddArmor();

        m_breakNextFrame = false;

        if (OnProtectionRegen != null)
        {
            OnProtectionRegen(this, a_amount, false);
        }

        if (OnRegenerate != null)
        {
            OnRegenerate(this, a_amount, false);
        }

        if (m_attachments != null)
        {
            if (a_updateAttachments)
            {
                m_attachments.UpdateAttachments((float)Health / (float) InitialHealth);
            }
        }
    }
}
