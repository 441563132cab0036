/*
 * Holds serialized StringLink fields for shared game words and UI text, assigned in the Unity
 * inspector, and exposes each one through a read-only property. The component registers itself as
 * a static singleton in Awake and unregisters in OnDestroy. Two lookup methods turn Handedness and
 * CardRarity values into the matching link and throw for any value they don't handle. As an
 * IStringLibraryOwner it names GlobalStringLibrary.Instance as the library its links are resolved
 * against.
 */
using System;
using UnityEngine;

/// <summary>
/// Globally accessible strings for the game (costs, words, general UI text).
/// </summary>
public class GlobalStrings : MonoBehaviour, IStringLibraryOwner
{
	/// <summary>
	/// Each field's initializer gives it a StringLink of its own before any serialized data is
	/// applied.
	/// </summary>
	[SerializeField]
	private StringLink m_companion = new StringLink();
	[SerializeField]
	private StringLink m_blessing = new StringLink();
	[SerializeField]
	private StringLink m_curse = new StringLink();
	[SerializeField]
	private StringLink m_weapon = new StringLink();
	[SerializeField]
	private StringLink m_weaponPlural = new StringLink();
	[SerializeField]
	private StringLink m_shield = new StringLink();
	[SerializeField]
	private StringLink m_shieldPlural = new StringLink();
	[SerializeField]
	private StringLink m_artifact = new StringLink();
	[SerializeField]
	private StringLink m_artifactPlural = new StringLink();
	[SerializeField]
	private StringLink m_armour = new StringLink();
	[SerializeField]
	private StringLink m_armourPlural = new StringLink();
	[SerializeField]
	private StringLink m_helm = new StringLink();
	[SerializeField]
	private StringLink m_helmPlural = new StringLink();
	[SerializeField]
	private StringLink m_ring = new StringLink();
	[SerializeField]
	private StringLink m_ringPlural = new StringLink();
	[SerializeField]
	private StringLink m_oneHanded = new StringLink();
	[SerializeField]
	private StringLink m_twoHanded = new StringLink();
	[SerializeField]
	private StringLink m_dualWield = new StringLink();
	[SerializeField]
	private StringLink m_all = new StringLink();
	[SerializeField]
	private StringLink m_token = new StringLink();
	[SerializeField]
	private StringLink m_shard = new StringLink();
	[SerializeField]
	private StringLink m_new = new StringLink();
	[SerializeField]
	private StringLink m_fame = new StringLink();
	[SerializeField]
	private StringLink m_gold = new StringLink();
	[SerializeField]
	private StringLink m_food = new StringLink();
	[SerializeField]
	private StringLink m_life = new StringLink();
	[SerializeField]
	private StringLink m_maxLife = new StringLink();
	[SerializeField]
	private StringLink m_monster = new StringLink();
	[SerializeField]
	private StringLink m_equipment = new StringLink();
	[SerializeField]
	private StringLink m_total = new StringLink();
	[SerializeField]
	private StringLink m_top = new StringLink();
	[SerializeField]
	private StringLink m_bottom = new StringLink();
	[SerializeField]
	private StringLink m_peekTop = new StringLink();
	[SerializeField]
	private StringLink m_peekBottom = new StringLink();
	[SerializeField]
	private StringLink m_peekChoice = new StringLink();
	[SerializeField]
	private StringLink m_weaponType = new StringLink();
	[SerializeField]
	private StringLink m_special = new StringLink();
	[SerializeField]
	private StringLink m_trial = new StringLink();
	[SerializeField]
	private StringLink m_adventure = new StringLink();
	[SerializeField]
	private StringLink m_addScore = new StringLink();

	/// <summary>
	/// These three fields are the ones GetRarityStringLink returns, one per CardRarity case it
	/// handles.
	/// </summary>
	[Header("Rarity")]
	[SerializeField]
	private StringLink m_common = new StringLink();
	[SerializeField]
	private StringLink m_platinum = new StringLink();
	[SerializeField]
	private StringLink m_brimstone = new StringLink();

	/// <summary>
	/// Customisation links; the origin fields keep their suffixes exactly as the matching Origin_
	/// properties do.
	/// </summary>
	[Header("Customisation")]
	[SerializeField]
	private StringLink m_male = new StringLink();
	[SerializeField]
	private StringLink m_female = new StringLink();
	[SerializeField]
	private StringLink m_origin_AF = new StringLink();
	[SerializeField]
	private StringLink m_origin_AS = new StringLink();
	[SerializeField]
	private StringLink m_origin_CA = new StringLink();
	[SerializeField]
	private StringLink m_origin_HI = new StringLink();
	/// <summary>
	/// Unlike the other fields the sigil array has no initializer, so its length and contents come
	/// only from serialized data; Sigils hands out this same array, so a change to one of its
	/// elements is seen by every caller.
	/// </summary>
	[SerializeField]
	private StringLink[] m_sigils;

	[Header("Control Actions")]
	[SerializeField]
	private StringLink m_controlUp = new StringLink();
	[SerializeField]
	private StringLink m_controlDown = new StringLink();
	[SerializeField]
	private StringLink m_controlLeft = new StringLink();
	[SerializeField]
	private StringLink m_controlRight = new StringLink();
	[SerializeField]
	private StringLink m_controlAttack = new StringLink();
	[SerializeField]
	private StringLink m_controlStun = new StringLink();
	[SerializeField]
	private StringLink m_controlWeaponAbility = new StringLink();
	[SerializeField]
	private StringLink m_controlArtifact = new StringLink();
	[SerializeField]
	private StringLink m_controlCompanion = new StringLink();
	[SerializeField]
	private StringLink m_controlCounter = new StringLink();
	[SerializeField]
	private StringLink m_controlDodge = new StringLink();
	[SerializeField]
	private StringLink m_controlFinisher = new StringLink();
	[SerializeField]
	private StringLink m_controlCameraUp = new StringLink();
	[SerializeField]
	private StringLink m_controlCameraDown = new StringLink();
	[SerializeField]
	private StringLink m_controlCameraLeft = new StringLink();
	[SerializeField]
	private StringLink m_controlCameraRight = new StringLink();
	[SerializeField]
	private StringLink m_controlRun = new StringLink();

	/// <summary>
	/// Adventure result links, read through TrialSuccess and TrialFailure.
	/// </summary>
	[Header("Adventures")]
	[SerializeField]
	private StringLink m_trialSuccess = new StringLink();
	[SerializeField]
	private StringLink m_trialFailure = new StringLink();

	[Header("Poison")]
	[SerializeField]
	private StringLink m_poisonStack = new StringLink();
	[SerializeField]
	private StringLink m_poisonStep = new StringLink();

	#region Static Accessors
	/// <summary>
	/// Stays null until some GlobalStrings runs Awake, and goes back to null when that instance is
	/// destroyed.
	/// </summary>
	private static GlobalStrings m_instance;
	/// <summary>
	/// You probably don't need to use this.
	/// </summary>
	public static GlobalStrings Instance
	{
		// Returns whichever instance ran Awake last; a caller that reads this before any Awake, or
		// after that instance is destroyed, gets null.
		get
		{
			return m_instance;
		}
	}
	#endregion

	#region Public Properties
	/// <summary>
	/// Each property below only returns its field; callers get the link itself, not a resolved
	/// string, and still have to resolve it against a library.
	/// </summary>
	public StringLink Companion
	{
		get
		{
			return this.m_companion;
		}
	}

	public StringLink Blessing
	{
		get
		{
			return this.m_blessing;
		}
	}

	public StringLink Curse
	{
		get
		{
			return this.m_curse;
		}
	}

	public StringLink Weapon
	{
		get
		{
			return this.m_weapon;
		}
	}

	public StringLink WeaponPlural
	{
		get
		{
			return this.m_weaponPlural;
		}
	}

	public StringLink Shield
	{
		get
		{
			return this.m_shield;
		}
	}

	public StringLink ShieldPlural
	{
		get
		{
			return this.m_shieldPlural;
		}
	}

	public StringLink Artifact
	{
		get
		{
			return this.m_artifact;
		}
	}

	public StringLink ArtifactPlural
	{
		get
		{
			return this.m_artifactPlural;
		}
	}

	public StringLink Armour
	{
		get
		{
			return this.m_armour;
		}
	}

	public StringLink ArmourPlural
	{
		get
		{
			return this.m_armourPlural;
		}
	}

	public StringLink Helm
	{
		get
		{
			return this.m_helm;
		}
	}

	public StringLink HelmPlural
	{
		get
		{
			return this.m_helmPlural;
		}
	}

	public StringLink Ring
	{
		get
		{
			return this.m_ring;
		}
	}

	public StringLink RingPlural
	{
		get
		{
			return this.m_ringPlural;
		}
	}

	public StringLink OneHanded
	{
		get
		{
			return this.m_oneHanded;
		}
	}

	public StringLink TwoHanded
	{
		get
		{
			return this.m_twoHanded;
		}
	}

	public StringLink DualWield
	{
		get
		{
			return this.m_dualWield;
		}
	}

	public StringLink All
	{
		get
		{
			return this.m_all;
		}
	}

	public StringLink New
	{
		get
		{
			return this.m_new;
		}
	}

	public StringLink Token
	{
		get
		{
			return this.m_token;
		}
	}

	public StringLink Shard
	{
		get
		{
			return this.m_shard;
		}
	}

	public StringLink Fame
	{
		get
		{
			return this.m_fame;
		}
	}

	public StringLink Gold
	{
		get
		{
			return this.m_gold;
		}
	}

	public StringLink Food
	{
		get
		{
			return this.m_food;
		}
	}

	public StringLink Life
	{
		get
		{
			return this.m_life;
		}
	}

	public StringLink MaxLife
	{
		get
		{
			return this.m_maxLife;
		}
	}

	public StringLink Monster
	{
		get
		{
			return this.m_monster;
		}
	}

	public StringLink Equipment
	{
		get
		{
			return this.m_equipment;
		}
	}

	public StringLink Total
	{
		get
		{
			return this.m_total;
		}
	}

	public StringLink Top
	{
		get
		{
			return this.m_top;
		}
	}

	public StringLink Bottom
	{
		get
		{
			return this.m_bottom;
		}
	}

	public StringLink PeekTop
	{
		get
		{
			return this.m_peekTop;
		}
	}

	public StringLink PeekBottom
	{
		get
		{
			return this.m_peekBottom;
		}
	}

	public StringLink PeekChoice
	{
		get
		{
			return this.m_peekChoice;
		}
	}

	public StringLink WeaponType
	{
		get
		{
			return this.m_weaponType;
		}
	}

	public StringLink Special
	{
		get
		{
			return this.m_special;
		}
	}

	public StringLink Trial
	{
		get
		{
			return this.m_trial;
		}
	}

	public StringLink Adventure
	{
		get
		{
			return this.m_adventure;
		}
	}

	public StringLink AddScore
	{
		get
		{
			return this.m_addScore;
		}
	}

	public StringLink Common
	{
		get
		{
			return this.m_common;
		}
	}

	public StringLink Platinum
	{
		get
		{
			return this.m_platinum;
		}
	}

	public StringLink Brimstone
	{
		get
		{
			return this.m_brimstone;
		}
	}

	public StringLink Male
	{
		get
		{
			return this.m_male;
		}
	}

	public StringLink Female
	{
		get
		{
			return this.m_female;
		}
	}

	public StringLink Origin_AF
	{
		get
		{
			return this.m_origin_AF;
		}
	}

	public StringLink Origin_AS
	{
		get
		{
			return this.m_origin_AS;
		}
	}

	public StringLink Origin_CA
	{
		get
		{
			return this.m_origin_CA;
		}
	}

	public StringLink Origin_HI
	{
		get
		{
			return this.m_origin_HI;
		}
	}

	public StringLink[] Sigils
	{
		get
		{
			return this.m_sigils;
		}
	}

	public StringLink ControlUp
	{
		get
		{
			return this.m_controlUp;
		}
	}

	public StringLink ControlDown
	{
		get
		{
			return this.m_controlDown;
		}
	}

	public StringLink ControlLeft
	{
		get
		{
			return this.m_controlLeft;
		}
	}

	public StringLink ControlRight
	{
		get
		{
			return this.m_controlRight;
		}
	}

	public StringLink ControlAttack
	{
		get
		{
			return this.m_controlAttack;
		}
	}

	public StringLink ControlCameraUp
	{
		get
		{
			return this.m_controlCameraUp;
		}
	}

	public StringLink ControlCameraDown
	{
		get
		{
			return this.m_controlCameraDown;
		}
	}

	public StringLink ControlCameraLeft
	{
		get
		{
			return this.m_controlCameraLeft;
		}
	}

	public StringLink ControlCameraRight
	{
		get
		{
			return this.m_controlCameraRight;
		}
	}

	public StringLink ControlStun
	{
		get
		{
			return this.m_controlStun;
		}
	}

	public StringLink ControlWeaponAbility
	{
		get
		{
			return this.m_controlWeaponAbility;
		}
	}

	public StringLink ControlArtifact
	{
		get
		{
			return this.m_controlArtifact;
		}
	}

	public StringLink ControlCompanion
	{
		get
		{
			return this.m_controlCompanion;
		}
	}

	public StringLink ControlCounter
	{
		get
		{
			return this.m_controlCounter;
		}
	}

	public StringLink ControlDodge
	{
		get
		{
			return this.m_controlDodge;
		}
	}

	/// <summary>
	/// The property and field names differ here: ControlProneFinisher reads m_controlFinisher, so
	/// search for the property by that name.
	/// </summary>
	public StringLink ControlProneFinisher
	{
		get
		{
			return this.m_controlFinisher;
		}
	}

	public StringLink ControlRun
	{
		get
		{
			return this.m_controlRun;
		}
	}

	public StringLink TrialSuccess
	{
		get
		{
			return this.m_trialSuccess;
		}
	}

	public StringLink TrialFailure
	{
		get
		{
			return this.m_trialFailure;
		}
	}

	public StringLink PoisonStack
	{
		get
		{
			return this.m_poisonStack;
		}
	}

	public StringLink PoisonStep
	{
		get
		{
			return this.m_poisonStep;
		}
	}
	#endregion Public Properties

	#region Unity Functions
	/// <summary>
	/// Overwrites the singleton without checking, so if two GlobalStrings exist the one that wakes
	/// last becomes Instance.
	/// </summary>
	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		// Clears the singleton only while it still points to this object, so destroying a
		// duplicate that woke earlier leaves the live instance in place.
		if (m_instance == this)
		{
			m_instance = null;
		}
	}
	#endregion

	/// <summary>
	/// Maps a Handedness value to its link through the public properties; for example
	/// Handedness.DualWielding gives DualWield. Any value other than the three handled cases throws
	/// ArgumentOutOfRangeException carrying that value, so a new Handedness member needs its own
	/// case here.
	/// </summary>
	public StringLink GetHandednessString(Handedness a_handedness)
	{
		switch (a_handedness)
		{
			case Handedness.OneHanded:
			{
				return this.OneHanded;
			}
			case Handedness.DualWielding:
			{
				return this.DualWield;
			}
			case Handedness.TwoHanded:
			{
				return this.TwoHanded;
			}
			default:
			{
				throw new ArgumentOutOfRangeException("a_handedness", a_handedness, null);
			}
		}
	}

	/// <summary>
	/// Works like GetHandednessString but reads the rarity fields directly; for example
	/// CardRarity.Platinum gives m_platinum. Any rarity not listed throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public StringLink GetRarityStringLink(CardRarity a_rarity)
	{
		switch (a_rarity)
		{
			case CardRarity.Common:
			{
				return this.m_common;
			}
			case CardRarity.Platinum:
			{
				return this.m_platinum;
			}
			case CardRarity.Brimstone:
			{
				return this.m_brimstone;
			}
			default:
			{
				throw new ArgumentOutOfRangeException("a_rarity", a_rarity, null);
			}
		}
	}
	
	/// <summary>
	/// IStringLibraryOwner member naming the library these links are resolved against, as
	/// KeywordStringLibrary does with link.GetValue(StringLibrary). The value is read from
	/// GlobalStringLibrary.Instance on every access and not cached, so it follows whichever global
	/// library is current.
	/// </summary>
	public StringLibrary StringLibrary
	{
		get
		{
			return GlobalStringLibrary.Instance;
		}
	}
}
