/*
 * Displays the player's health as the current value over the maximum, with the maximum rounded up
 * to a whole number. Each frame, Update compares both with the last values seen, builds a change
 * for each one that moved, and queues at most one of them, preferring the maximum's change.
 * ShowStatUpdate also sets the art fill to current divided by maximum. Poison and poison counter
 * updates tint the card art while the player is poisoned and reset it otherwise.
 */
using UnityEngine;

public class HealthStatCard : FloatStatCard
{
    private int m_lastMaxHealth;

    private Change m_currentMaxChange = null;
    private Change m_currentStatChange = null;


    public override IStat<float> Stat { get { return Player.Instance.Health; } }

    protected override string GetGainEffect(int a_diff)
    {
        return (CombatEncounter.Instance != null) ? "health_gain_combat" : "health_gain";
    }

    protected override string GetLoseEffect(int a_diff)
    {
        return (CombatEncounter.Instance != null) ? "health_lose_combat" : "health_lose";
    }

    public override void InitStat()
    {
        // Read before base.InitStat, because that call refreshes the card through the overridden
        // ShowStatUpdate, which divides by this maximum.
        m_lastMaxHealth = Mathf.CeilToInt(Player.Instance.MaxHealth.Get());

        PlayerPoisonStat poison = Player.Instance.Poison;
        poison.OnUpdated += OnPoisonUpdated;
        PlayerPoisonCounterStat poisonCounter = Player.Instance.PoisonCounter;
        poisonCounter.OnUpdated += OnPoisonUpdated;

        base.InitStat();
    }

    protected override void OnDestroy()
    {
        // Unsubscribes only while the player still exists; base teardown runs either way.
        if (Player.Instance != null)
        {
            PlayerPoisonStat poison = Player.Instance.Poison;
            poison.OnUpdated -= OnPoisonUpdated;
            PlayerPoisonCounterStat poisonCounter = Player.Instance.PoisonCounter;
            poisonCounter.OnUpdated -= OnPoisonUpdated;
        }

        base.OnDestroy();
    }


    private void OnPoisonUpdated(StatModification a_mod, int a_diff)
    {
        if (Player.Instance.IsPoisoned)
        {
            Color greenColour = new Color(106.0f / 255.0f, 44.0f / 255.0f, 150.0f / 255.0f);
            GetComponent<MultiColourCardTemplateFillArtConfig>().SetColour(greenColour);
        }
        else
        {
            GetComponent<MultiColourCardTemplateFillArtConfig>().ResetColour();
        }
    }

    protected override void Update()
    {
        int newMaxHealth = Mathf.CeilToInt(Player.Instance.MaxHealth.Get());
        m_currentMaxChange = null;
        if (m_lastMaxHealth != newMaxHealth)
        {
            int diff = newMaxHealth - m_lastMaxHealth;
            m_lastMaxHealth = newMaxHealth;
            m_currentMaxChange = GetMaxHealthChange(diff);
        }

        int newValue = GetStatValue(Stat);
        m_currentStatChange = null;
        if (LastStatValue != newValue)
        {
            int diff = newValue - LastStatValue;
            LastStatValue = newValue;
            m_currentStatChange = GetChange(diff);
        }

        // If both values move in one frame, only the maximum's change is queued. For example, max
        // 20→25 and health 15→18 queue +5 with the max-prefixed effect, drop the +3, and give a
        // fill of 18/25 = 0.72.
        if (m_currentMaxChange != null)
        {
            ShowStatUpdate(m_currentMaxChange);
        }
        else if (m_currentStatChange != null)
        {
            ShowStatUpdate(m_currentStatChange);
        }

        ProcessChanges();
    }


    protected override void ShowStatUpdate(Change a_change)
    {
        base.ShowStatUpdate(a_change);
        UpdateArtFill(LastStatValue / (float)m_lastMaxHealth);
    }

    public override string GetStatValueString()
    {
        return LastStatValue.ToString() + "/" + m_lastMaxHealth;
    }

    protected override Change GetChange(int a_diff)
    {
        Change change = base.GetChange(a_diff);
        if (change != null)
        {
            // Tags the change so its floating text uses the health category; base returns null
            // when the card has no template.
            change.Category = FloatingText.Category.HealthStat;
        }
        return change;
    }

    private Change GetMaxHealthChange(int a_diff)
    {
        Change change = GetChange(a_diff);
        if (change != null)
        {
            // Prefixes the effect name, so health_gain becomes maxhealth_gain.
            change.Effect = "max" + change.Effect;
        }
        return change;
    }
}
