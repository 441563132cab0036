using UnityEngine;

// A number or word that pops up over something in the world (damage, a heal, a stat change); it rises and
// goes once its time is up when it animates.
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

	[SerializeField]
	private UILabel m_label;

	[SerializeField]
	private float m_lifetime = 1.5f;

	[SerializeField]
	private float m_riseSpeed = 1f;

	private bool m_animate;
	private float m_endTime;

	public string Text
	{
		get { return m_label.text; }
		set { m_label.text = value; }
	}

	public void Begin(Vector3 a_position, bool a_animate)
	{
		transform.position = a_position;
		m_animate = a_animate;
		m_endTime = Time.time + m_lifetime;
	}

	private void Update()
	{
		if (!m_animate)
		{
			return;
		}
		transform.position += Vector3.up * (m_riseSpeed * Time.deltaTime);
		if (Time.time >= m_endTime)
		{
			Destroy(gameObject);
		}
	}
}
