/*
 * Tracks a character's equipment as a serializable Data record holding the weapon, shield, armour,
 * helm and artifact slots, a ring list, a reserve list of spare cards, and the last shield and
 * weapon handedness used. Static methods change a Data passed in: they equip, unequip, reserve and
 * unreserve cards, answer queries, and raise static events after each change. Instance methods
 * read the Data given to Init and spawn equipment objects under this transform from the player's
 * customisation prefabs. Each spawned object gets the card and ref stored in the Data. Init must
 * therefore run before any Create method.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{
	/// <summary>
	/// Static events shared by every Inventory instance; each is raised only when it has a
	/// subscriber, and only after the Data has been changed.
	/// </summary>
	public static InventoryEquipmentDelegate OnEquip;
	public static InventoryEquipmentDelegate OnUnequip;
	public static InventoryEquipmentDelegate OnReserve;

	/// <summary>
	/// Read by every Create method without a null check, so Init must assign it first.
	/// </summary>
	private Data m_data;
	private Weapon m_weapon;
	private Shield m_shield;
	private Armour m_armour;
	private Helm m_helm;
	private Artifact m_artifact;
	/// <summary>
	/// One slot per ring entry in the Data; a slot stays null when the customisation has no prefab
	/// at that index.
	/// </summary>
	private Ring[] m_rings;

	public Data InventoryData{ get{ return m_data; } }
	public Weapon Weapon{ get{ return m_weapon; } }
	public Shield Shield{ get{ return m_shield; } }
	public Armour Armour { get{ return m_armour; } }
	public Helm Helm { get{ return m_helm; } }
	public Artifact Artifact { get{ return m_artifact; } }
	public Ring[] Rings { get{ return m_rings; } }

	public void Init( Data a_data )
	{
		m_data = a_data;
	}

	public void CacheEquipment( Equipment a_equipment )
	{
		// The spawned copy is deactivated and not stored in any field, so it is reachable only as
		// a child of this transform.
		Equipment object_ = ObjectUtils.Instantiate( a_equipment, transform, true );
		object_.gameObject.SetActive( false );
	}

	public Weapon CreateWeapon()
	{
		// The object comes from the player's customisation prefab, but the card and ref come from
		// the stored Data, so m_data.Weapon must be non-null.
		m_weapon = ObjectUtils.Instantiate( Player.Instance.Customisation.Weapon, transform, true );
		m_weapon.Card = m_data.Weapon.Card;
		m_weapon.SetRef( m_data.Weapon.Prefab );

		if( m_data.Weapon.Card != null )
		{
			// Points the card at the Ability component on the live weapon, so the card can reach
			// it; this is skipped when the slot has no card.
			m_data.Weapon.Card.Ability = m_weapon.GetComponent<Ability>();
		}

		return m_weapon;
	}

	public Shield CreateShield()
	{
		Shield prefab = Player.Instance.Customisation.Shield;

		// With no shield prefab nothing is spawned, and whatever m_shield already held, possibly
		// null, is returned. Armour and helm follow the same pattern.
		if( prefab != null )
		{
			m_shield = ObjectUtils.Instantiate( prefab, transform, true );
			m_shield.Card = m_data.Shield.Card;
			m_shield.SetRef( m_data.Shield.Prefab );
		}

		return m_shield;
	}

	public Armour CreateArmour()
	{
		Armour prefab = Player.Instance.Customisation.Armour;

		if( prefab != null )
		{
			m_armour = ObjectUtils.Instantiate( prefab, transform, true );
			m_armour.Card = m_data.Armour.Card;
			m_armour.SetRef( m_data.Armour.Prefab );
		}

		return m_armour;
	}

	public Helm CreateHelm()
	{
		Helm prefab = Player.Instance.Customisation.Helm;

		if( prefab != null )
		{
			m_helm = ObjectUtils.Instantiate( prefab, transform, true );
			m_helm.Card = m_data.Helm.Card;
			m_helm.SetRef( m_data.Helm.Prefab );
		}

		return m_helm;
	}

	/// <summary>
	/// Spawns the artifact and rings, which have no visible model; the artifact card is linked to
	/// its Ability as the weapon card is.
	/// </summary>
	public void CreateNonVisibleEquipment()
	{
		Artifact artifactPrefab = Player.Instance.Customisation.Artifact;

		if( artifactPrefab != null )
		{
			m_artifact = ObjectUtils.Instantiate( artifactPrefab, transform, true );
			m_artifact.Card = m_data.Artifact.Card;
			m_artifact.SetRef( m_data.Artifact.Prefab );

			if( m_data.Artifact.Card != null )
			{
				m_data.Artifact.Card.Ability = m_artifact.GetComponent<Ability>();
			}
		}

		if( m_data.Rings != null )
		{
			// The customisation's Rings list is indexed by the same i, so it needs at least as
			// many entries as the Data has rings.
			m_rings = new Ring[m_data.Rings.Count];
			for( int i = 0; i < m_data.Rings.Count; i ++ )
			{
				Ring ringPrefab = Player.Instance.Customisation.Rings[i];

				if( ringPrefab != null )
				{
					m_rings[i] = ObjectUtils.Instantiate( ringPrefab, transform, true );
					m_rings[i].Card = m_data.Rings[i].Card;
					m_rings[i].SetRef( m_data.Rings[i].Prefab );
				}
			}
		}
	}

	/// <summary>
	/// Weapon, shield, armour and helm count as visible; Gloves throws; every other type, including
	/// artifact and ring, returns false.
	/// </summary>
	public static bool IsVisibleEquipment( Equipment.EquipmentType a_equipmentType )
	{
		switch( a_equipmentType )
		{
		case Equipment.EquipmentType.Weapon:
		case Equipment.EquipmentType.Shield:
		case Equipment.EquipmentType.Armour:
		case Equipment.EquipmentType.Helm:
			return true;
		case Equipment.EquipmentType.Gloves:
			throw new NotSupportedException();
		default:
			return false;
		}
	}

	/// <summary>
	/// Fills a slot from a ref alone, with no card. An `as` cast of a ref of the wrong type leaves
	/// Prefab null. Rings are appended, not replaced, so equipping one ring twice gives two
	/// entries.
	/// </summary>
	public static void Equip( Data a_data, Equipment.EquipmentType a_type, EquipmentRef a_ref )
	{
		switch( a_type )
		{
		case Equipment.EquipmentType.Weapon:
			a_data.Weapon = new Weapon.Data{ Prefab = a_ref as WeaponRef };
			break;
		case Equipment.EquipmentType.Shield:
			a_data.Shield = new Shield.Data{ Prefab = a_ref as ShieldRef };
			break;
		case Equipment.EquipmentType.Armour:
			a_data.Armour = new Armour.Data{ Prefab = a_ref as ArmourRef };
			break;
		case Equipment.EquipmentType.Helm:
			a_data.Helm = new Helm.Data{ Prefab = a_ref as HelmRef };
			break;
		case Equipment.EquipmentType.Gloves:
			throw new NotSupportedException();
		case Equipment.EquipmentType.Artifact:
			a_data.Artifact = new Artifact.Data{ Prefab = a_ref as ArtifactRef };
			break;
		case Equipment.EquipmentType.Ring:
			a_data.Rings.Add( new Ring.Data{ Prefab = a_ref as RingRef } );
			break;
		default:
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Unsupported types throw before anything changes. Otherwise the slot is filled, the card's
	/// own OnEquip runs, and then the static event is raised, in that order.
	/// </summary>
	public static void Equip( Data a_data, EquipmentCard a_card )
		{
		Debug.Log( "Equipping " + a_card.name, a_card );
		Equipment.EquipmentType equipmentCategory = a_card.EquipmentCategory;
		switch( equipmentCategory )
		{
		case Equipment.EquipmentType.Weapon:
		{
			WeaponRef wr = a_card.Equipment as WeaponRef;

			a_data.Weapon = new Weapon.Data{ Prefab = wr, Card = a_card };

			// Recording handedness lets GetBestReplacement later prefer a weapon with the same
			// grip.
			SetLastHandedness( a_data, wr );
			break;
		}
		case Equipment.EquipmentType.Shield:
			a_data.Shield = new Shield.Data{ Prefab = a_card.Equipment as ShieldRef, Card = a_card };

			// Keeps the equipped shield as the remembered last shield even after it is later
			// unequipped.
			SetLastShield( a_data, a_card.Equipment as ShieldRef, a_card );
			break;
		case Equipment.EquipmentType.Armour:
			a_data.Armour = new Armour.Data{ Prefab = a_card.Equipment as ArmourRef, Card = a_card };
			break;
		case Equipment.EquipmentType.Helm:
			a_data.Helm = new Helm.Data{ Prefab = a_card.Equipment as HelmRef, Card = a_card };
			break;
		case Equipment.EquipmentType.Gloves:
			throw new NotSupportedException();
		case Equipment.EquipmentType.Artifact:
			a_data.Artifact = new Artifact.Data{ Prefab = a_card.Equipment as ArtifactRef, Card = a_card };
			break;
		case Equipment.EquipmentType.Ring:
			a_data.Rings.Add( new Ring.Data{ Prefab = a_card.Equipment as RingRef, Card = a_card } );
			break;
		default:
			throw new NotSupportedException();
		}

		a_card.OnEquip();

		if( OnEquip != null )
		{
			OnEquip( a_card );
		}
	}

	/// <summary>
	/// Clears the whole slot without checking that a_card is the card in it. For rings, only the
	/// first entry holding a_card is removed. The card callback and event still fire when no ring
	/// matched.
	/// </summary>
	public static void Unequip( Data a_data, EquipmentCard a_card )
	{
		Debug.Log( "Unequipping " + a_card.name, a_card );
		Equipment.EquipmentType equipmentCategory = a_card.EquipmentCategory;
		switch( equipmentCategory )
		{
		case Equipment.EquipmentType.Weapon:
			a_data.Weapon = null;
			break;
		case Equipment.EquipmentType.Shield:
			a_data.Shield = null;
			break;
		case Equipment.EquipmentType.Armour:
			a_data.Armour = null;
			break;
		case Equipment.EquipmentType.Helm:
			a_data.Helm = null;
			break;
		case Equipment.EquipmentType.Gloves:
			throw new NotSupportedException();
		case Equipment.EquipmentType.Artifact:
			a_data.Artifact = null;
			break;
		case Equipment.EquipmentType.Ring:
			for( int i = 0; i < a_data.Rings.Count; i ++ )
			{
				if( a_card == a_data.Rings[i].Card )
				{
					a_data.Rings.RemoveAt( i );
					break;
				}
			}
			break;
		default:
			throw new NotSupportedException();
		}

		a_card.OnUnequip();

		if( OnUnequip != null )
		{
			OnUnequip( a_card );
		}
	}

	public static void Reserve( Data a_data, EquipmentCard a_card )
	{
		// Duplicates are matched by InstanceId, not by reference. A duplicate is logged as an
		// exception but is still added, so the reserve can hold the same instance twice.
		EquipmentCard existingCard = a_data.Reserve.Find( ( EquipmentCard c ) => c.CardData.InstanceId == a_card.CardData.InstanceId );
		if( existingCard != null )
		{
			Debug.LogException( new Exception( "Trying to reserve an already reserved card: " + existingCard.CardData.Id + " " + existingCard.CardData.InstanceId ) );
		}

		a_data.Reserve.Add( a_card );

		if( OnReserve != null )
		{
			OnReserve( a_card );
		}
	}

	public static void Unreserve( Data a_data, EquipmentCard a_card )
	{
		// Removal comes first so the card being unreserved cannot be chosen as its own replacement
		// below.
		a_data.Reserve.Remove( a_card );

		// if this is the last shield used then check if it's possible to replace it
		if( a_data.LastShield != null && a_card == a_data.LastShield.Card )
		{
			EquipmentCard replacement = GetBestReplacement( a_data, a_card.EquipmentCategory );
			if( replacement != null )
			{
				SetLastShield( a_data, replacement.Equipment as ShieldRef, replacement );
			}
		}
	}

	/// <summary>
	/// Rings and any other type give null; use GetEquippedCards for rings.
	/// </summary>
	public static EquipmentCard GetEquippedCard( Data a_data, Equipment.EquipmentType a_type )
	{
		switch( a_type )
		{
		case Equipment.EquipmentType.Weapon:
			return ( a_data.Weapon == null ) ? null : a_data.Weapon.Card;
		case Equipment.EquipmentType.Shield:
			return ( a_data.Shield == null ) ? null : a_data.Shield.Card;
		case Equipment.EquipmentType.Armour:
			return ( a_data.Armour == null ) ? null : a_data.Armour.Card;
		case Equipment.EquipmentType.Helm:
			return ( a_data.Helm == null ) ? null : a_data.Helm.Card;
		case Equipment.EquipmentType.Artifact:
			return ( a_data.Artifact == null ) ? null : a_data.Artifact.Card;
		}

		return null;
	}

	public static IEnumerable<EquipmentCard> GetEquippedCards( Data a_data, Equipment.EquipmentType a_type )
	{
		if( a_type == Equipment.EquipmentType.Ring )
		{
			// Entries that are null or have no card are skipped.
			for( int i = 0; i < a_data.Rings.Count; i ++ )
			{
				Ring.Data ring = a_data.Rings[i];
				if( ring != null && ring.Card != null )
				{
					yield return ring.Card;
				}
			}
		}
		else
		{
			EquipmentCard card = GetEquippedCard( a_data, a_type );
			if( card != null )
			{
				yield return card;
			}
		}
	}

	public static IEnumerable<EquipmentCard> GetReservedCards( Data a_data, Equipment.EquipmentType a_type )
	{
		for( int i = 0; i < a_data.Reserve.Count; i ++ )
		{
			EquipmentCard card = a_data.Reserve[i];
			if( card != null && card.EquipmentCategory == a_type )
			{
				yield return card;
			}
		}
	}

	/// <summary>
	/// For rings, every entry is searched. For other slots, the card in the slot is compared with
	/// a_card using ==.
	/// </summary>
	public static bool IsEquipped( Data a_data, EquipmentCard a_card )
	{
		if( a_card == null )
		{
			return false;
		}

		if( a_card.EquipmentCategory == Equipment.EquipmentType.Ring )
		{
			for( int i = 0; i < a_data.Rings.Count; i ++ )
			{
				if( a_card == a_data.Rings[i].Card )
				{
					return true;
				}
			}
		}
		else
		{
			EquipmentCard equipped = GetEquippedCard( a_data, a_card.EquipmentCategory );
			if( equipped == null )
			{
				return false;
			}
			return equipped == a_card;
		}

		return false;
	}

	/// <summary>
	/// a_card must be non-null here, because IsEquipped returns false for null and
	/// EquipmentCategory is then read. A shield that is the remembered last shield cannot be
	/// readied.
	/// </summary>
	public static bool CanReady( Data a_data, EquipmentCard a_card )
	{
		if( IsEquipped( a_data, a_card ) )
		{
			return false;
		}
		
		if( a_card.EquipmentCategory == Equipment.EquipmentType.Shield )
		{
			if( a_data.LastShield != null && a_data.LastShield.Card == a_card )
			{
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Adds the card's own CanEquip flag to the CanReady checks.
	/// </summary>
	public static bool CanEquip( Data a_data, EquipmentCard a_card )
	{
		if( !CanReady( a_data, a_card ) )
		{
			return false;
		}
		
		if( !a_card.CanEquip )
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// A shield is allowed with no weapon card, with a card whose Equipment is not a WeaponRef, or
	/// with a one-handed weapon.
	/// </summary>
	public static bool CanEquipShield( Data a_data )
	{
		EquipmentCard weaponCard = GetEquippedCard( a_data, Equipment.EquipmentType.Weapon );
		if( weaponCard == null )
		{
			return true;
		}

		WeaponRef weaponRef = weaponCard.Equipment as WeaponRef;
		if( weaponRef == null )
		{
			return true;
		}

		return weaponRef.Handedness == Handedness.OneHanded;
	}

	public static bool IsReserved( Data a_data, EquipmentCard a_card )
	{
		return a_data.Reserve.Contains( a_card );
	}

	/// <summary>
	/// Candidates come from the reserve only and must match the category, pass the rarity and fame
	/// checks, and then, for weapons, the handedness check. With no Player instance, fame is 0, so
	/// only cards needing 0 fame or less pass.
	/// </summary>
	public static EquipmentCard GetBestReplacement( Data a_data, Equipment.EquipmentType a_equipmentType )
	{
		EquipmentCard bestEquipment = null;

		List<EquipmentCard> availableCards = new List<EquipmentCard>();
		int playerFame = 0;
		if( Player.Instance != null )
		{
			playerFame = Player.Instance.Fame.Get();
		}

		for( int i = 0; i < a_data.Reserve.Count; i ++ )
		{
			EquipmentCard card = a_data.Reserve[i];
			if( card.EquipmentCategory == a_equipmentType )
			{
				// A default card passes whatever its rarity; a non-default card passes only if it
				// is not Brimstone.
				if( card.CardData.Default || card.Rarity != CardRarity.Brimstone )
				{
					if( playerFame >= card.RequiredFame )
					{
						availableCards.Add( card );
					}
				}
			}
		}

		// The handedness filter is dropped if it would leave nothing. For example, if
		// LastHandedness is OneHanded and only two-handed weapons are available, all of them stay
		// candidates.
		if( a_equipmentType == Equipment.EquipmentType.Weapon && a_data.LastHandedness != Handedness.None )
		{
			List<EquipmentCard> filteredCards = new List<EquipmentCard>();
			for( int i = 0; i < availableCards.Count; i ++ )
			{
				EquipmentCard card = availableCards[i];
				WeaponRef weapon = card.Equipment as WeaponRef;
				if( weapon != null && weapon.Handedness == a_data.LastHandedness )
				{
					filteredCards.Add( card );
				}
			}
			if( filteredCards.Count > 0 )
			{
				availableCards = filteredCards;
			}
		}

		for( int i = 0; i < availableCards.Count; i ++ )
		{
			EquipmentCard card = availableCards[i];
			// Because the test is >=, a tie goes to the later card: with priorities 3, 5, 5 the
			// third card is chosen. An empty candidate list returns null.
			if( bestEquipment == null || card.ReplacementPriority >= bestEquipment.ReplacementPriority )
			{
				bestEquipment = card;
			}
		}

		return bestEquipment;
	}

	public static void SetLastShield( Data a_data, ShieldRef a_shieldRef, EquipmentCard a_card )
	{
		// a_card must be non-null because its name is read for the log.
		Debug.Log( "Setting Last Shield " + a_card.name, a_card );
		a_data.LastShield = new Shield.Data{ Prefab = a_shieldRef, Card = a_card };
	}

	public static void ClearLastShield( Data a_data )
	{
		Debug.Log( "Clearing Last Shield" );
		a_data.LastShield = null;
	}

	public static void SetLastHandedness( Data a_data, WeaponRef a_weaponRef )
	{
		// a_weaponRef must be non-null, so Equip with a weapon card whose Equipment is not a
		// WeaponRef throws here after the slot is already set.
		Debug.Log( "Setting Last Weapon Handedness to " + a_weaponRef.Handedness + " from " + a_weaponRef, a_weaponRef );
		a_data.LastHandedness = a_weaponRef.Handedness;
	}

	/// <summary>
	/// Returns the first default card of the type. Equipped cards are enumerated before reserved
	/// ones, so an equipped default wins.
	/// </summary>
	public static EquipmentCard GetDefaultCard( Data a_data, Equipment.EquipmentType a_type )
	{
		foreach( EquipmentCard card in a_data.DefaultEquipmentCards )
		{
			if( card.EquipmentCategory == a_type )
			{
				return card;
			}
		}

		return null;
	}

	/// <summary>
	/// Prefers a default weapon of the requested handedness; otherwise falls back to the first
	/// default weapon of any handedness, or null.
	/// </summary>
	public static EquipmentCard GetDefaultWeaponCard( Data a_data, Handedness a_handedness )
	{
		foreach( EquipmentCard card in a_data.DefaultEquipmentCards )
		{
			WeaponRef weapon = card.Equipment as WeaponRef;
			if( weapon != null && weapon.Handedness == a_handedness )
			{
				return card;
			}
		}

		foreach( EquipmentCard card in a_data.DefaultEquipmentCards )
		{
			WeaponRef weapon = card.Equipment as WeaponRef;
			if( weapon != null )
			{
				return card;
			}
		}

		return null;
	}

	[Serializable]
	public class Data
	{
		public Weapon.Data Weapon;
		public Shield.Data Shield;
		public Armour.Data Armour;
		public Helm.Data Helm;
		public Artifact.Data Artifact;
		public Shield.Data LastShield;
		public Handedness LastHandedness;
		/// <summary>
		/// Both lists start empty, so Equip can append rings and Reserve can add cards without a
		/// null check.
		/// </summary>
		public List<Ring.Data> Rings = new List<Ring.Data>();

		public List<EquipmentCard> Reserve = new List<EquipmentCard>();

		public Data(){}
		/// <summary>
		/// Copies references only. The Rings list is the same object in both Data instances, and
		/// Reserve is not copied, so the copy starts with an empty reserve. A null source gives
		/// empty slots.
		/// </summary>
		public Data( Data a_data )
		{
			if( a_data != null )
			{
				Weapon = a_data.Weapon;
				Shield = a_data.Shield;
				LastShield = a_data.LastShield;
				Armour = a_data.Armour;
				Helm = a_data.Helm;
				Artifact = a_data.Artifact;
				Rings = a_data.Rings;

				LastHandedness = a_data.LastHandedness;
			}
		}

		/// <summary>
		/// Yields cards lazily in slot order: weapon, shield, armour, helm, artifact, then rings.
		/// Slots without a card are skipped.
		/// </summary>
		public IEnumerable<EquipmentCard> EquippedCards
		{
			get
			{
				if( Weapon != null && Weapon.Card != null )
				{
					yield return Weapon.Card;
				}
				if( Shield != null && Shield.Card != null )
				{
					yield return Shield.Card;
				}
				if( Armour != null && Armour.Card != null )
				{
					yield return Armour.Card;
				}
				if( Helm != null && Helm.Card != null )
				{
					yield return Helm.Card;
				}
				if( Artifact != null && Artifact.Card != null )
				{
					yield return Artifact.Card;
				}
				if( Rings != null )
				{
					foreach( Ring.Data ring in Rings )
					{
						if( ring.Card != null )
						{
							yield return ring.Card;
						}
					}
				}
			}
		}

		/// <summary>
		/// The equipped cards come first, then every reserve entry as stored, including any null
		/// entry.
		/// </summary>
		public IEnumerable<EquipmentCard> AllEquipmentCards
		{
			get
			{
				foreach( EquipmentCard card in EquippedCards )
				{
					yield return card;
				}

				for( int i = 0; i < Reserve.Count; i ++ )
				{
					yield return Reserve[i];
				}
			}
		}

		/// <summary>
		/// When the shield slot is empty, the remembered last shield is shown in its place.
		/// </summary>
		public IEnumerable<EquipmentCard> InventoryCategoryCards
		{
			get
			{
				foreach( EquipmentCard card in EquippedCards )
				{
					yield return card;
				}

				// If no shield is equipped, yield LastShield
				if( Shield == null || Shield.Card == null )
				{
					if( LastShield != null && LastShield.Card != null )
					{
						yield return LastShield.Card;
					}
				}
			}
		}

		/// <summary>
		/// Filters AllEquipmentCards, so it keeps the equipped-then-reserve order that
		/// GetDefaultCard relies on.
		/// </summary>
		public IEnumerable<EquipmentCard> DefaultEquipmentCards
		{
			get
			{
				foreach( EquipmentCard card in AllEquipmentCards )
				{
					if( card.CardData.Default )
					{
						yield return card;
					}
				}
			}
		}

		public void InitForDevRun()
		{
		}

		/// <summary>
		/// When a_includeDefault is false, default cards are left out; the type filter applies
		/// either way.
		/// </summary>
		public IEnumerable<EquipmentCard> GetAllCardsOfType( Equipment.EquipmentType a_type, bool a_includeDefault )
		{
			foreach( EquipmentCard card in AllEquipmentCards )
			{
				if( a_includeDefault || !card.CardData.Default )
				{
					if( card.EquipmentCategory == a_type )
					{
						yield return card;
					}
				}
			}
		}
	}

	/// <summary>
	/// The signature shared by the OnEquip, OnUnequip and OnReserve events.
	/// </summary>
	public delegate void InventoryEquipmentDelegate( EquipmentCard a_card );
}
