/*
 * Sets up a developer run of a level from values picked in the Inspector. It stores five combat
 * encounters and three player inventories, each chosen by index, plus modifiers, rule changes,
 * per-faction rule changes and health. Apply pushes these into the running game in order: it
 * creates the challenge card's challenge, resolves each equipped card's prefab, calls OnEquip on
 * the cards, resets and reapplies faction rule changes, then hands the encounter to
 * CombatEncounterDescriptor and the rest to Player. The index setters only change which stored set
 * the next Apply reads.
 */
using System;
using UnityEngine;

public class DevLevelSettings : MonoBehaviour 
{
	[SerializeField]
	private ChallengeCard m_challengeCard;

	[SerializeField]
	private int m_startingCardIndex;
	
	[SerializeField]
	private FactionRuleChangeSetup[] m_factionRuleChangeSetup;
	
	/// <summary>
	/// The Range attribute limits only the Inspector. The CombatEncounterIndex setter accepts any
	/// int, and CombatData maps values outside 1 to 5 to the first encounter.
	/// </summary>
	[SerializeField, Range(1, 5)]
	private int m_combatEncounterIndex = 1;

	[SerializeField]
	private CombatEncounter.Data m_combatEncounterData = new CombatEncounter.Data();

	[SerializeField]
	private CombatEncounter.Data m_combatEncounterData2 = new CombatEncounter.Data();

	[SerializeField]
	private CombatEncounter.Data m_combatEncounterData3 = new CombatEncounter.Data();
	
	[SerializeField]
	private CombatEncounter.Data m_combatEncounterData4 = new CombatEncounter.Data();
	
	[SerializeField]
	private CombatEncounter.Data m_combatEncounterData5 = new CombatEncounter.Data();

	/// <summary>
	/// Also limited only in the Inspector; InventoryData sends any value other than 1 to 3 to the
	/// first inventory.
	/// </summary>
	[SerializeField, Range(1, 3)]
	private int m_playerInventoryIndex = 1;
	
	[SerializeField]
	private Inventory.Data m_playerInventoryData = new Inventory.Data();
	
	[SerializeField]
	private Inventory.Data m_playerInventoryData2 = new Inventory.Data();
	
	[SerializeField]
	private Inventory.Data m_playerInventoryData3 = new Inventory.Data();
	
	[SerializeField]
	private Modifiers.Data m_playerModifiersData = new Modifiers.Data();
	
	[SerializeField]
	private RuleChanges.Data m_playerRuleChangesData = new RuleChanges.Data();

	[SerializeField]
	private float m_playerHealth = 100.0f;

	[SerializeField]
	private float m_playerMaxHealth = 100.0f;

	public int PlayerInventoryIndex
	{
		set
		{
			m_playerInventoryIndex = value;
		}
	}

	public int CombatEncounterIndex
	{
		set
		{
			m_combatEncounterIndex = value;
		}
	}

	public void Apply()
	{
		Inventory.Data inventoryData;
		Modifiers.Data modifiersData;
		RuleChanges.Data ruleChangesData;
		float maxHealth;
		float health;
		
		maxHealth = m_playerMaxHealth;
		health = m_playerHealth;

		if (m_challengeCard != null)
		{
			m_challengeCard.CreateChallenge();
		}

		// Prefabs are written onto this new Inventory.Data built from the selected set. For each
		// slot holding a card, the prefab is the card's Equipment cast with as, so equipment of
		// another type leaves that prefab null.
		inventoryData = new Inventory.Data(this.InventoryData);
		if (inventoryData.Weapon.Card != null)
		{
			inventoryData.Weapon.Prefab = inventoryData.Weapon.Card.Equipment as WeaponRef;
		}

		if (inventoryData.Shield.Card != null)
		{
			inventoryData.Shield.Prefab = inventoryData.Shield.Card.Equipment as ShieldRef;
		}

		if (inventoryData.Armour.Card != null)
		{
			inventoryData.Armour.Prefab = inventoryData.Armour.Card.Equipment as ArmourRef;
		}

		if (inventoryData.Helm.Card != null)
		{
			inventoryData.Helm.Prefab = inventoryData.Helm.Card.Equipment as HelmRef;
		}
		
		if (inventoryData.Artifact.Card != null)
		{
			inventoryData.Artifact.Prefab = inventoryData.Artifact.Card.Equipment as ArtifactRef;
		}

		foreach(Ring.Data ring in inventoryData.Rings)
		{
			if (ring.Card != null)
			{
				ring.Prefab = ring.Card.Equipment as RingRef;
			}
		}

		// OnEquip runs for each non-null card before the inventory is handed to Player.
		Equip(inventoryData);

		modifiersData = m_playerModifiersData;
		ruleChangesData = m_playerRuleChangesData;

		FactionRuleChanges factionRuleChanges = FactionRuleChanges.Instance;
		
		if (factionRuleChanges != null)
		{
			// ResetData runs before any setup is applied, so each Apply applies the setups from
			// that reset state.
			factionRuleChanges.ResetData();
			
			for (int i = 0; i < m_factionRuleChangeSetup.Length; i++)
			{
				FactionRuleChangeSetup factionRuleChangeSetup = m_factionRuleChangeSetup[i];
				
				Array factionTypes = Enum.GetValues(typeof(CreatureType));
				
				// CreatureType is tested as bit flags: every defined value whose bits overlap the
				// setup's Faction receives the rule change at Index. For example, a Faction
				// combining two single-bit values applies Index to both of them.
				for (int j = 0; j < factionTypes.Length; j++)
				{
					CreatureType type = (CreatureType)factionTypes.GetValue(j);
					
					if ((type & factionRuleChangeSetup.Faction) != 0)
					{
						factionRuleChanges.ApplyRuleChanges(type, factionRuleChangeSetup.Index);
					}
				}
			}
		}

		CombatEncounterDescriptor.Instance.CombatEncounterData = this.CombatData;
		
		Player.Instance.InventoryData = inventoryData;
		Player.Instance.ModifiersData = modifiersData;
		Player.Instance.RuleChangesData = ruleChangesData;
		Player.Instance.MaxHealth.Init(maxHealth);
		Player.Instance.Health.Init(health);
	}

	private CombatEncounter.Data CombatData
	{
		get
		{
			// Maps the 1-based index to one of the five stored encounters. Any other value falls
			// back to the first, so index 7 returns m_combatEncounterData.
			switch (m_combatEncounterIndex)
			{
				case 1:
					return m_combatEncounterData;
				case 2:
					return m_combatEncounterData2;
				case 3:
					return m_combatEncounterData3;
				case 4:
					return m_combatEncounterData4;
				case 5:
					return m_combatEncounterData5;
				default:
					return m_combatEncounterData;
			}
		}
	}

	private Inventory.Data InventoryData
	{
		get
		{
			// This is the same 1-based mapping over three inventories. Any other index falls
			// through the switch to the first.
			switch (m_playerInventoryIndex)
			{
				case 1:
					return m_playerInventoryData;
				case 2:
					return m_playerInventoryData2;
				case 3:
					return m_playerInventoryData3;
			}

			return m_playerInventoryData;
		}
	}

	private void Equip(Inventory.Data a_inventoryData)
	{
		// Calls OnEquip for the five fixed slots, then for each ring in list order. The
		// single-card overload skips empty slots.
		Equip(a_inventoryData.Weapon.Card);
		Equip(a_inventoryData.Shield.Card);
		Equip(a_inventoryData.Armour.Card);
		Equip(a_inventoryData.Helm.Card);
		Equip(a_inventoryData.Artifact.Card);

		for (int i = 0; i < a_inventoryData.Rings.Count; i++)
		{
			Equip(a_inventoryData.Rings[i].Card);
		}
	}

	private void Equip(EquipmentCard a_equipmentCard)
	{
		if (a_equipmentCard != null)
		{
			a_equipmentCard.OnEquip();
		}
	}
	
	[Serializable]
	public class FactionRuleChangeSetup
	{
		public CreatureType Faction;
		public int Index;
	}	
}
