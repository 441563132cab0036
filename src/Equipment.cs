/*
 * Base behaviour for equipped items. When it starts under a Controller, it builds one Model per
 * comma-separated attach node, initialises its effect set, applies the combat effects under its
 * attributes transform to the controller's Targetable and instantiates its type and trait
 * templates. Under an AnimatedProp it only builds the models and initialises the effect set. The
 * mask returned by applying attributes is kept so RevertAttributesAndTemplates can undo them along
 * with each template's effects, and OnDestroy removes the models it built. Static helpers map an
 * EquipmentType to strings, icon names and concrete classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base class for all attachable equipment (i.e. weapons, armour)
/// Handles models, effect sets
/// </summary>

public abstract class Equipment : MonoBehaviour, ICombatEffectContainer
{
	/// <summary>
	/// Each value is a distinct power of two, so values can be combined as bit flags, but the
	/// switches below match only single values, so a combination or zero falls through to their
	/// exceptions.
	/// </summary>
	[Flags]
	public enum EquipmentType
	{
		Weapon   = 1,
		Shield   = 2,
		Armour   = 4,
		Helm     = 8,
		Gloves   = 16,
		Artifact = 32,
		Ring     = 64
	}
	
	[SerializeField] private Model m_modelPrefab = null;
	/// <summary>
	/// Comma-separated attach node names: "a,b" gives two models. Split does not trim, so a space
	/// after a comma becomes part of the next name and that node will not be found.
	/// </summary>
	[SerializeField] private string m_modelAttach = null;
	[SerializeField] private EffectSet m_effectSet = null;
	[SerializeField] private Transform m_attributes = null;
	[SerializeField] private EquipmentTemplate m_typeTemplatePrefab = null;
	[SerializeField] private EquipmentTemplate[] m_traitTemplatePrefabs = null;

	private EquipmentCard m_card;
	private EquipmentRef m_ref;
	private Controller m_controller;
	private Model m_model;
	private List<Model> m_allModels = new List<Model>();
	/// <summary>
	/// Mask returned by CombatEffect.Apply in Start and passed back to CombatEffect.Revert; stays 0
	/// when no attributes were applied.
	/// </summary>
	private int m_attributesEffectMask = 0;
	private List<EquipmentTemplate> m_templates = new List<EquipmentTemplate>();
	/// <summary>
	/// Filled on the first read of CombatEffects and not refreshed afterwards.
	/// </summary>
	private CombatEffect[] m_cachedCombatEffects;

	protected EffectSet EffectSetPrefab
	{
		get { return m_effectSet; }
	}

	/// <summary>
	/// prefab used to create instances for display in UI and pickup
	/// </summary>
	public Model ModelPrefab
	{
		get { return m_modelPrefab; }

		protected set { m_modelPrefab = value; }
	}
		
	public string ModelAttach
	{
		get { return m_modelAttach; }
	}

	public Controller Controller
	{
		get
		{
			return m_controller;
		}
	}
	
	public Targetable Targetable
	{
		get
		{
			// Looked up on every read, so it needs the Controller found in Start.
			return m_controller.GetComponent<Targetable>();
		}
	}
	
	public EquipmentTemplate[] TraitTemplatePrefabs
	{
		get { return m_traitTemplatePrefabs; }
	}

	public EquipmentRef Ref
	{
		get { return m_ref; }
	}
	
	protected Transform Attributes
	{
		get { return m_attributes; }
	}
	
	public EquipmentCard Card
	{
		get
		{
			return m_card;
		}
		
		set
		{
			m_card = value;
			
			// Subclasses react through this hook on every assignment, even when the same card is
			// set again.
			OnCardSet();
		}
	}

	protected virtual void Start()
	{
		// The result picks the branch: under a Controller, models, attributes and templates are
		// set up; otherwise an AnimatedProp gets only models and the effect set.
		m_controller = ObjectUtils.GetParent<Controller>(transform.parent);

		if(m_controller != null)
		{
			if(m_modelPrefab != null)
			{
				string[] attachNodes = m_modelAttach.Split(',');
				// The ref must be set through SetRef before Start for weapon and shield models to
				// be recognised below.
				WeaponRef weaponRef = m_ref as WeaponRef;
				bool dualWield = weaponRef != null && weaponRef.Handedness == Handedness.DualWielding;
				foreach(string attach in attachNodes)
				{
					Transform attachNode = m_controller.Model.FindAttachNode(attach);
					if(attachNode)
					{
						Model model = Model.Create(m_modelPrefab, attachNode, m_controller);
						// The first model built is the one the Model property returns, and every
						// model is listed so OnDestroy can remove it.
						if (m_model == null)
						{
							m_model = model;
						}
						OnModelCreated(model);
						m_allModels.Add(model);
						
						// Weapon and shield models are built but hidden on trap levels, while
						// other equipment stays visible.
						if(weaponRef != null || m_ref is ShieldRef)
						{
							if(LevelManager.Instance.CurrentLevel.IsTrapLevel)
							{
								model.gameObject.SetActive(false);
							}
						}
					}
					else
					{
						// A missing node is logged and skipped, so the remaining nodes still get
						// models.
						Debug.LogError("Can't find attach node " + attach + " (" + m_modelAttach + ") on model " + m_controller.Model.name, m_controller.Model);
					}
				}
			}

			if(m_effectSet != null)
			{
				m_effectSet.Init();
			}
			
			if(m_attributes != null)
			{
				// The returned mask is what RevertAttributesAndTemplates later passes to Revert.
				m_attributesEffectMask = CombatEffect.Apply(this, new CombatTarget(Targetable), transform);
			}
			
			if(m_typeTemplatePrefab != null)
			{
				m_templates.Add(ObjectUtils.Instantiate(m_typeTemplatePrefab, transform));
			}
			
			for(int i = 0; i < m_traitTemplatePrefabs.Length; ++i)
			{
				m_templates.Add(ObjectUtils.Instantiate(m_traitTemplatePrefabs[i], transform));
			}
		}
		else
		{
			AnimatedProp prop = ObjectUtils.GetParent<AnimatedProp>(transform.parent);
			if(m_modelPrefab != null)
			{
				string[] attachNodes = m_modelAttach.Split(',');
				WeaponRef weaponRef = m_ref as WeaponRef;
				bool dualWield = weaponRef != null && weaponRef.Handedness == Handedness.DualWielding;
				foreach(string attach in attachNodes)
				{
					Transform attachNode = prop.Model.FindAttachNode(attach);
					if(attachNode)
					{
						Model model = Model.Create(m_modelPrefab, attachNode, prop);
						if (m_model == null)
						{
							m_model = model;
						}
						OnModelCreated(model);
						m_allModels.Add(model);
					}
					else
					{
						Debug.LogError("Can't find attach node " + attach + " (" + m_modelAttach + ") on model " + prop.Model.name, prop.Model);
					}
				}
			}

			if(m_effectSet != null)
			{
				m_effectSet.Init();
			}
		}
	}
	
	/// <summary>
	/// Undoes what Start applied: attributes by the saved mask, then each template's effects. It
	/// reads Targetable, so it needs the Controller.
	/// </summary>
	public void RevertAttributesAndTemplates()
	{
		if(m_attributes != null)
		{
			CombatEffect.Revert(this, new CombatTarget(Targetable), m_attributesEffectMask);
		}
		
		for(int i = 0; i < m_templates.Count; ++i)
		{
			m_templates[i].RevertEffects();
		}
	}

	protected virtual void OnDestroy()
	{
		// The null check skips models Unity has already destroyed.
		for (int i = 0; i < m_allModels.Count; i++)
		{
			if (m_allModels[i] != null)
			{
				Destroy(m_allModels[i].gameObject);
			}
		}
		m_allModels.Clear();
		m_model = null;
	}
	

	public void SetRef(EquipmentRef a_ref)
	{
		m_ref = a_ref;
	}

	public static IStringLibraryReader GetEquipmentTypeString(EquipmentType a_equipmentType, bool a_plural)
	{
		GlobalStrings globalStrings = GlobalStrings.Instance;
		switch (a_equipmentType)
		{
		case EquipmentType.Weapon:
			return a_plural ? globalStrings.WeaponPlural : globalStrings.Weapon;
		case EquipmentType.Shield:
			return a_plural ? globalStrings.ShieldPlural : globalStrings.Shield;
		case EquipmentType.Armour:
			return a_plural ? globalStrings.ArmourPlural : globalStrings.Armour;
		case EquipmentType.Helm:
			return a_plural ? globalStrings.HelmPlural : globalStrings.Helm;
		case EquipmentType.Artifact:
			return a_plural ? globalStrings.ArtifactPlural : globalStrings.Artifact;
		case EquipmentType.Ring:
			return a_plural ? globalStrings.RingPlural : globalStrings.Ring;
		}
		// Gloves has no case here, so it reaches this exception like any combined or zero value.
		throw new ArgumentOutOfRangeException("a_equipmentType", a_equipmentType, null);
	}

	public static Type GetTypeFromEquipmentType(EquipmentType a_equipmentType)
	{
		Type t = null;
		switch (a_equipmentType)
		{
		case EquipmentType.Weapon:
			t = typeof(Weapon);
			break;
		case EquipmentType.Shield:
			t = typeof(Shield);
			break;
		case EquipmentType.Armour:
			t = typeof(Armour);
			break;
		case EquipmentType.Helm:
			t = typeof(Helm);
			break;
		case EquipmentType.Gloves:
			// Gloves maps to no class and throws NotSupportedException, while combined or zero
			// values reach the default and throw NotImplementedException.
			throw new NotSupportedException();
		case EquipmentType.Artifact:
			t = typeof(Artifact);
			break;
		case EquipmentType.Ring:
			t = typeof(Ring);
			break;
		default:
			throw new NotImplementedException();
		}
		return t;
	}

	public static EquipmentCard GetCard(ICombatEffectContainer a_container)
	{
		// The top container must be an Equipment or a MonoBehaviour whose GameObject carries one;
		// anything else gives null.
		ICombatEffectContainer topContainer = CombatUtils.GetTopContainer(a_container);
		Equipment equipment = topContainer as Equipment;
		if (equipment == null)
		{
			MonoBehaviour mono = topContainer as MonoBehaviour;
			if (mono != null)
			{
				equipment = mono.GetComponent<Equipment>();
			}
		}

		if (equipment != null)
		{
			return equipment.Card;
		}
		return null;
	}

	public static string GetIcon(EquipmentType a_equipmentType)
	{
		// For example, Helm gives "icon_equipment_helm".
		return "icon_equipment_" + a_equipmentType.ToString().ToLower();
	}

	public static string GetInventoryIcon(EquipmentType a_equipmentType)
	{
		return "icon_inventory_" + a_equipmentType.ToString().ToLower();
	}

	protected virtual void OnModelCreated(Model a_model)
	{
	}

	protected virtual void OnCardSet()
	{
	}

	#region ICombatEffectContainer
	public Targetable Source
	{
		get { return Targetable; }
	}

	public Model Model
	{
		// Falls back to the controller's model when none was built, which needs a Controller.
		get { return m_model != null ? m_model : Controller.Model; }
	}

	public List<Model> AllModels
	{
		get { return m_allModels; }
	}

	public EffectSet EffectSet
	{
		// Prefers its own effect set, then the controller's, and is null when neither exists.
		get { return m_effectSet != null ? m_effectSet : Controller != null ? Controller.EffectSet : null; }
	}

	public CombatSourceInfo CombatSourceInfo
	{
		get { return null; }
	}

	public CombatCategory Category
	{
		get { return CombatCategory.NONE; }
	}

	public CombatStage Stage
	{
		get { return CombatStage.NONE; }
	}

	public bool IsBlockable
	{
		get { return false; }
	}

	public bool IsInterceptable
	{
		get { return false; }
	}

	public bool IgnoreBlock
	{
		get { return false; }
	}

	public CombatEffect[] CombatEffects
	{
		get
		{
			if (m_cachedCombatEffects == null)
			{
				m_cachedCombatEffects = m_attributes.GetChildren<CombatEffect>().ToArray();
			}
			return m_cachedCombatEffects;
		}
	}
	#endregion
}
