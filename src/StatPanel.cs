/*
 * Keeps four labels showing the player's health, gold, food and fame. While the panel is enabled
 * it subscribes to each stat's OnUpdated event and rewrites the matching label on every change.
 * OnDisable removes the same handlers, so a disabled panel stops receiving updates. The labels are
 * also filled once on enable, so they are correct before any event fires. If no player exists at
 * enable, nothing is subscribed or filled.
 */
using UnityEngine;

public class StatPanel : MonoBehaviour
{
    [SerializeField]
    private UILabel m_healthLabel;

    [SerializeField]
    private UILabel m_goldLabel;

    [SerializeField]
    private UILabel m_foodLabel;

    [SerializeField]
    private UILabel m_fameLabel;

    private void OnEnable()
    {
        Player player = Player.Instance;
        if (player != null)
        {
            // Health
            PlayerHealthStat health = player.Health;
            // Health and max health share one label, so a change to either rebuilds it through
            // UpdateHealthLabel.
            health.OnUpdated += OnHealthChanged;

            PlayerMaxHealthStat maxHealth = player.MaxHealth;
            maxHealth.OnUpdated += OnMaxHealthChanged;

            UpdateHealthLabel();

            // Gold
            PlayerGoldStat gold = player.Gold;
            gold.OnUpdated += OnGoldChanged;

            UpdateGoldLabel();

            // Food
            PlayerFoodStat food = player.Food;
            food.OnUpdated += OnFoodChanged;

            UpdateFoodLabel();

            // Fame
            PlayerFameStat fame = player.Fame;
            fame.OnUpdated += OnFameChanged;

            UpdateFameLabel();
        }
    }

    private void OnDisable()
    {
        Player player = Player.Instance;
        if (player != null)
        {
            // Health
            PlayerHealthStat health = player.Health;
            health.OnUpdated -= OnHealthChanged;

            PlayerMaxHealthStat maxHealth = player.MaxHealth;
            maxHealth.OnUpdated -= OnMaxHealthChanged;

            // Gold
            PlayerGoldStat gold = player.Gold;
            gold.OnUpdated -= OnGoldChanged;

            // Food
            PlayerFoodStat food = player.Food;
            food.OnUpdated -= OnFoodChanged;

            // Fame
            PlayerFameStat fame = player.Fame;
            fame.OnUpdated -= OnFameChanged;
        }
    }

    /// <summary>
    /// The handler parameters must match each stat's event signature. They are ignored, because the
    /// label always re-reads the current values.
    /// </summary>
    private void OnHealthChanged(StatModification a_mod, float a_diff)
    {
        UpdateHealthLabel();
    }

    private void OnMaxHealthChanged(StatModification a_mod, ModifiableFloat a_diff)
    {
        UpdateHealthLabel();
    }

    private void UpdateHealthLabel()
    {
        Player player = Player.Instance;
        // Both values round up, so 12.2 out of 20 shows as "13/20" and a small nonzero remainder
        // never shows as 0.
        m_healthLabel.text = string.Format("{0}/{1}", Mathf.CeilToInt(player.Health.Get()), Mathf.CeilToInt(player.MaxHealth.Get()));
    }

    private void OnGoldChanged(StatModification a_mod, int a_diff)
    {
        UpdateGoldLabel();
    }

    private void UpdateGoldLabel()
    {
        m_goldLabel.text = Player.Instance.Gold.Get().ToString();
    }

    private void OnFoodChanged(StatModification a_mod, int a_diff)
    {
        UpdateFoodLabel();
    }

    private void UpdateFoodLabel()
    {
        m_foodLabel.text = Player.Instance.Food.Get().ToString();
    }

    private void OnFameChanged(StatModification a_mod, int a_diff)
    {
        UpdateFameLabel();
    }

    private void UpdateFameLabel()
    {
        m_fameLabel.text = Player.Instance.Fame.Get().ToString();
    }
}
