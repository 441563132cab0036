/*
 * Holds the reference data and spawner an enemy receives through Init, chooses its portrait
 * texture from the spawner card's rarity, and on spawn re-reads its ragdoll muscles and optionally
 * refreshes its model accessories. Until Init runs, Ref and Spawner are null.
 */
using UnityEngine;

public class AI : MonoBehaviour
{
	public enum HealthBarSize
	{
		None,
		Small,
		Medium,
		Large,
	}

	[SerializeField] private HealthBarSize m_healthBarSizeOverride;

	[SerializeField] private Texture mTexture;
	[SerializeField] private Texture m_brimstoneTexture;

	[SerializeField] private Indicator m_indicator;

	[SerializeField] private bool m_updateModelAccessories;

	private AIRef m_ref;
	private AISpawner m_spawner;

	private HealthBar m_healthBar;

	public AIRef Ref
	{
		get { return m_ref; }
	}

	public AISpawner Spawner
	{
		get { return m_spawner; }
	}

	public HealthBarSize HealthBarSizeOverride
	{
		get { return m_healthBarSizeOverride; }
	}

	public HealthBar HealthBar
	{
		get { return m_healthBar; }
		set { m_healthBar = value; }
	}

	public Indicator Indicator { get { return m_indicator; } }

	public Texture PortraitIconTexture
	{
		get
		{
			// The brimstone texture is used only when one is assigned; otherwise the regular
			// texture serves both cases.
			if (IsBrimstone && m_brimstoneTexture != null)
			{
				return m_brimstoneTexture;
			}

			return mTexture;
		}
	}

	private bool IsBrimstone
	{
		// Each link is null-checked, so an AI without a spawner or card counts as not brimstone.
		get { return (m_spawner != null && m_spawner.Card != null && m_spawner.Card.Rarity == CardRarity.Brimstone); }
	}

	public void Init(AIRef a_ref, AISpawner a_spawner)
	{
		m_ref = a_ref;
		m_spawner = a_spawner;
		// Clears any health bar from earlier use, so a new one has to be assigned through the
		// HealthBar setter.
		m_healthBar = null;
	}

	public void OnSpawned()
	{
		AIController controller = GetComponent<AIController>();

		if (controller != null)
		{
			Model model = controller.Model;

			if (model != null)
			{
				RootMotion.Dynamics.PuppetMaster puppetMaster = model.PuppetMaster;

				// Muscles are read only once the puppet master reports itself initiated.
				if (puppetMaster != null && puppetMaster.initiated)
				{
					foreach (RootMotion.Dynamics.Muscle muscle in puppetMaster.muscles)
					{
						muscle.Read();
					}
				}

				if (m_updateModelAccessories)
				{
					model.UpdateAccessories(controller);
				}
			}
		}
	}
}
