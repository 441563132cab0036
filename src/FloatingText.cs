using UnityEngine;

/// <summary>
/// A number or word shown for a moment where something happened (damage, healing, a stat change),
/// made by the FloatingTextManager; it removes itself when its time is up.
/// </summary>
public class FloatingText : MonoBehaviour
{
    public enum Category
    {
        PlayerDamage,
        PlayerHeal,
        EnemyDamage,
        EnemyCritical,
        EnemyShielded,
        EnemyHeal,
        HealthStat,
        GoldStat,
        FoodStat,
        FameStat
    }

    [SerializeField] private UILabel m_label = null;
    [SerializeField] private float m_duration = 1.5f;

    private float m_startTime;

    public string Text
    {
        get { return m_label.text; }
        set { m_label.text = value; }
    }

    private void OnEnable()
    {
        // The timer restarts on every enable, so a re-enabled text gets its full duration again.
        m_startTime = Time.time;
    }

    private void Update()
    {
        // Time.time stops with a zero time scale, so the text stays up while time is paused.
        if (Time.time >= m_startTime + m_duration)
            ObjectUtils.Destroy(gameObject);
    }
}
