using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base class for all assets that reference data required for equipment
/// references prefab that defines the equipment as well
/// all other references should be in here
/// </summary>

public abstract class EquipmentRef : MonoBehaviour, IStringLibraryOwner, IValidatable
{
	[SerializeField]
	private bool m_skipIntro;
	[SerializeField]
	[AssetBundleLink(typeof(ShowCaseDefinition), "showcases", false)]
	private string m_intro;
	[SerializeField]
	private StringLink m_showCaseDesc = new StringLink();
	private LocalStringLibrary m_stringLibrary;


	public abstract Equipment.EquipmentType Type { get; }
	public abstract string EquipmentPrefabPath { get; }

	/// <summary>
	/// This is just to check which weapon should be attached if multiple entries exist 
	/// at equip level - higher value sticks <para/>
	/// Default value is -1 (typical) <para/>
	/// <see cref="PlayerCustomisation.EquipWeapon"/>
	/// </summary>
	public virtual float ReplacementPriority
	{
		get { return -1; }
	}

	public bool SkipIntro
	{
		get
		{
			// The intro is skipped when the flag is set or when the description link has no key,
			// so an entry without a description never shows its showcase, even if m_intro is set.
			return m_skipIntro || ! m_showCaseDesc.HasKey;
		}
	}

	public StringLink ShowCaseDescription
	{
		get
		{
			return m_showCaseDesc;
		}
	}

	public Equipment ResolveEquipmentPrefab()
	{
		GameObject weaponPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>(EquipmentPrefabPath);
		return weaponPrefab.GetComponent<Equipment>();
	}

	public AssetBundleLoadAssetOperation ResolveEquipmentPrefabAsync()
	{
		return AssetBundleManager.Instance.LoadAssetAsync<GameObject>(EquipmentPrefabPath);
	}

	public ShowCaseDefinition ResolveIntro()
	{
		// An unset or empty intro path returns null without touching the asset bundles.
		if (!string.IsNullOrEmpty(m_intro))
		{
			GameObject loadedIntro = AssetBundleManager.Instance.LoadAsset<GameObject>(m_intro);
			return loadedIntro.GetComponent<ShowCaseDefinition>();
		}
		return null;
	}

	public StringLibrary StringLibrary
	{
		get
		{
			// The lookup is cached after the first hit. If no LocalStringLibrary is attached, the
			// field stays null and GetComponent runs again on every access.
			if (m_stringLibrary == null)
			{
				m_stringLibrary = GetComponent<LocalStringLibrary>();
			}
			return m_stringLibrary;
		}
	}

	public IEnumerable<IValidatable> Validatables
	{
		// There are no nested validatables, so validation stops at this object.
		get { return Enumerable.Empty<IValidatable>(); }
	}

	public void Validate(UnityEngine.Object a_context, System.Action<Object, string> a_failCallback)
	{
		// Only WeaponRef and ShieldRef are checked here. Every other subclass passes without a
		// check, as does any entry whose intro is skipped.
		if (this is WeaponRef || this is ShieldRef)
		{
			if (!SkipIntro)
			{
				if (StringLibrary == null)
				{
					string message = "EquipmentRef is missing reference to a string library";
					a_failCallback(this, message);
				}
				else if (!StringLibrary.HasNestedKey(ShowCaseDescription.Key) || string.IsNullOrEmpty(StringLibrary.Localise(ShowCaseDescription.Key)))
				{
					string message = "EquipmentRef ShowCaseDescription stringlink key (" + ShowCaseDescription + ") is missing or empty";
					a_failCallback(this, message);
				}
			}
		}
	}
}
