using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The equipment the player takes into the boss battle, one card per loadout slot (chosen in the boss
/// loadout screen, UIBossLoadout), and the ending the battle reached, which the credits read back.
/// </summary>
public class BossBattleHelper : MonoBehaviour
{
	/// <summary>
	/// Profile key for the ending: 1 for good, 0 for bad. Renaming it stops saved endings from
	/// being found.
	/// </summary>
	private const string GoodEndingKey = "BossBattle_GoodEnding";

	[SerializeField] private EquipmentCard m_weapon1H = null;
	[SerializeField] private EquipmentCard m_weapon2H = null;
	[SerializeField] private EquipmentCard m_weaponDW = null;
	[SerializeField] private EquipmentCard m_shield = null;
	[SerializeField] private EquipmentCard m_armour = null;
	[SerializeField] private EquipmentCard m_helm = null;
	[SerializeField] private EquipmentCard m_artifact = null;

	public static BossBattleHelper Instance { get; private set; }

	/// <summary>
	/// The three cards the boss manager equips between waves; outside dev runs all three must be
	/// set.
	/// </summary>
	public EquipmentCard Weapon1H { get { return m_weapon1H; } }
	public EquipmentCard WeaponDW { get { return m_weaponDW; } }
	public EquipmentCard Shield { get { return m_shield; } }

	/// <summary>
	/// The cards of every filled slot.
	/// </summary>
	public List<EquipmentCard> Cards
	{
		get
		{
			List<EquipmentCard> cards = new List<EquipmentCard>();
			// Fixed slot order. Empty slots are skipped, so the list can be empty.
			foreach (EquipmentCard card in new[] { m_weapon1H, m_weapon2H, m_weaponDW, m_shield, m_armour, m_helm, m_artifact })
			{
				if (card != null)
					cards.Add(card);
			}
			return cards;
		}
	}

	private void Awake()
	{
		// The last helper to wake becomes Instance. OnDestroy clears it only while it still points
		// here.
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// Puts a card in the slot of its kind (weapons by handedness); false when no slot takes it.
	/// </summary>
	public bool EquipCard(Challenge a_challenge, EquipmentCard a_card)
	{
		switch (a_card.EquipmentCategory)
		{
		case Equipment.EquipmentType.Weapon:
			// A weapon card's Equipment must be a WeaponRef, or the cast is null and this throws.
			// A later card of a kind replaces the earlier one.
			switch ((a_card.Equipment as WeaponRef).Handedness)
			{
			case Handedness.OneHanded: m_weapon1H = a_card; return true;
			case Handedness.TwoHanded: m_weapon2H = a_card; return true;
			case Handedness.DualWielding: m_weaponDW = a_card; return true;
			default: return false;
			}
		case Equipment.EquipmentType.Shield: m_shield = a_card; return true;
		case Equipment.EquipmentType.Armour: m_armour = a_card; return true;
		case Equipment.EquipmentType.Helm: m_helm = a_card; return true;
		case Equipment.EquipmentType.Artifact: m_artifact = a_card; return true;
		default: return false;
		}
	}

	public void SaveEnding(bool a_goodEnding)
	{
		ProfileManager.Instance.Profile.KeyData.SetInt(GoodEndingKey, a_goodEnding ? 1 : 0);
	}
}
