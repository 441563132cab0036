/*
 * Root of a card's visual. Awake creates one component per binding and keeps it for the template's
 * lifetime. Set clears old wear, then gives the card to every component and applies rarity
 * atlases, fonts and sprite materials plus seeded wear materials, first to the components' widget
 * lists and then to the template's own. Free releases the components and the collider proxy
 * subscription, destroys child effects, and destroys the object. The class also maps the Animation
 * and IdleAnim enums to animator names, and sets the wormhole fade keyword and strength either
 * globally or per material.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CardTemplate : MonoBehaviour
{
	public enum Animation
	{
		Idle,
		Jump
	}

	public enum IdleAnim
	{
		Idle,
		Float,
		Float_zoom,
		Float_encounter,
		None = -1
	}

	[Serializable]
	public class ComponentBinding
	{
		public Transform Parent;
		public CardTemplateComponent Prefab;
	}

	[SerializeField]
	private AnimatedProp m_animatedProp;

	[SerializeField]
	private MeshRenderer m_cardMesh;

	[SerializeField]
	private UISprite[] m_rarityVariableSprites;

	[SerializeField]
	private UILabel[] m_rarityVariableLabels;

	[SerializeField]
	private UISprite[] m_wearSprites;

	[SerializeField]
	private UILabel[] m_wearLabels;

	[SerializeField]
	private List<ComponentBinding> m_componentBindings = new List<ComponentBinding>();

	[SerializeField]
	private int m_defaultLayer = 16;

	/// <summary>
	/// The name arrays are built lazily once and shared by all templates.
	/// </summary>
	private static string[] m_animationNames;

	private static string[] m_idleAnimNames;

	private List<CardTemplateComponent> m_components = new List<CardTemplateComponent>();

	private Card m_card;

	private UIPanel m_panel;

	private Collider m_templateCollider;

	private const string k_wormholeFadeoutShaderKeyword = "WH_FADEOUT";

	private int m_fadeoutStrengthShaderPropertyID;

	public Card Card
	{
		get
		{
			return m_card;
		}
	}

	public List<ComponentBinding> ComponentBindings
	{
		get
		{
			return m_componentBindings;
		}
	}

	public AnimatedProp AnimatedProp
	{
		get
		{
			return m_animatedProp;
		}
	}

	public Collider TemplateCollider
	{
		get
		{
			// Unity's object test also treats a destroyed collider as missing, so the lookup is
			// retried then.
			if (!m_templateCollider)
			{
				m_templateCollider = GetComponent<Collider>();
			}
			return m_templateCollider;
		}
	}

	private static string[] AnimationNames
	{
		get
		{
			if (m_animationNames == null || m_animationNames.Length == 0)
			{
				m_animationNames = Enum.GetNames(typeof(Animation));
			}
			return m_animationNames;
		}
	}

	private static string[] IdleAnimNames
	{
		get
		{
			if (m_idleAnimNames == null || m_idleAnimNames.Length == 0)
			{
				m_idleAnimNames = Enum.GetNames(typeof(IdleAnim));
				for (int i = 0; i < m_idleAnimNames.Length; i++)
				{
					// Prefixes each idle name with the Idle state name, e.g. Float becomes
					// "Idle_Float", to match the animator's bool parameters.
					m_idleAnimNames[i] = Animation.Idle + "_" + m_idleAnimNames[i];
				}
			}
			return m_idleAnimNames;
		}
	}

	public UIPanel Panel
	{
		get
		{
			return m_panel;
		}
	}

	public Material CardMaterial
	{
		get
		{
			// Returns null without a mesh. Otherwise Renderer.material hands back this renderer's
			// own instance, which the ability component's shine tweens animate.
			return (m_cardMesh != null) ? m_cardMesh.material : null;
		}
		set
		{
			if (m_cardMesh != null)
			{
				m_cardMesh.material = value;
			}
		}
	}

	protected void Awake()
	{
		m_panel = GetComponent<UIPanel>();
		// Clear runs before any component exists, so at this point it only resets the panel, layer
		// and the template's own wear lists; m_panel must already be fetched because Clear uses
		// it.
		Clear();
		foreach (ComponentBinding componentBinding in m_componentBindings)
		{
			CardTemplateComponent item = ObjectUtils.Instantiate(componentBinding.Prefab, componentBinding.Parent, true);
			m_components.Add(item);
		}
		m_fadeoutStrengthShaderPropertyID = Shader.PropertyToID("_WHFadeoutStrength");
	}

	public void Set(Card a_card)
	{
		// Clearing first resets the panel and layer and removes the materials a previous Set gave
		// to the wear widgets, before new wear is added.
		Clear();
		EffectSet effectSet = CardManager.Instance.EffectSets.GetEffectSet(a_card);
		AnimatedProp.SetEffectSet(effectSet);
		int hashCode = a_card.CardData.InstanceId.GetHashCode();
		CardManager.CardRaretyVariation cardRarityVariation = CardManager.Instance.GetCardRarityVariation(a_card.Rarity);
		foreach (CardTemplateComponent component in m_components)
		{
			component.SetCard(a_card);
			ApplyRarityToSprites(component.RarityVariableSprites, cardRarityVariation);
			// The rarity sprite material is assigned before wear, so for a sprite in both lists
			// AddWear builds on the rarity material.
			ApplyRarityToSpritesMaterial(component.RarityVariableSpritesMaterial, cardRarityVariation);
			ApplyRarityToLabels(component.RarityVariableLabels, cardRarityVariation);
			ApplyWearToSprites(component.WearSprites, a_card.Rarity, a_card.Appearance, hashCode);
			ApplyWearToLabels(component.WearLabels, a_card.Rarity, a_card.Appearance, hashCode);
		}
		ApplyRarityToSprites(m_rarityVariableSprites, cardRarityVariation);
		ApplyRarityToLabels(m_rarityVariableLabels, cardRarityVariation);
		ApplyWearToSprites(m_wearSprites, a_card.Rarity, a_card.Appearance, hashCode);
		ApplyWearToLabels(m_wearLabels, a_card.Rarity, a_card.Appearance, hashCode);
		// The card is stored only after every component has been set.
		m_card = a_card;
	}

	private void Clear()
	{
		AnimatedProp.Animator.enabled = true;
		if (!m_panel.enabled)
		{
			m_panel.enabled = true;
		}
		m_panel.clipping = UIDrawCall.Clipping.None;
		m_panel.depth = 0;
		GameObject gameObject = base.gameObject;
		if (gameObject.layer != m_defaultLayer)
		{
			NGUITools.SetLayer(gameObject, m_defaultLayer);
		}
		foreach (CardTemplateComponent component in m_components)
		{
			RemoveWearFromSprites(component.WearSprites);
			RemoveWearFromLabels(component.WearLabels);
		}
		RemoveWearFromSprites(m_wearSprites);
		RemoveWearFromLabels(m_wearLabels);
	}

	public void Free(Card a_card)
	{
		AnimatedProp.SetEffectSet(null);
		ColliderProxy colliderProxy = GetComponent<ColliderProxy>();
		if ((bool)colliderProxy)
		{
			colliderProxy.Unsubscribe(a_card.gameObject);
		}
		foreach (CardTemplateComponent component in m_components)
		{
			component.Free(a_card);
		}
		if ((bool)AnimatedProp.Model)
		{
			AnimatedProp.Model.DestroyChildEffects();
		}
		// The card reference is cleared after the destroy request; any further use of this
		// template goes through a freed object.
		ObjectUtils.Destroy(base.gameObject);
		m_card = null;
		if ((bool)m_panel)
		{
			m_panel.ForceFillAllDrawCalls();
		}
	}

	public void TriggerIdleAnim(IdleAnim a_idleAnim)
	{
		string[] idleAnimNames = IdleAnimNames;
		// Starts at 1, so the Idle entry itself is never set; passing Idle turns every other idle
		// bool off. The cast works because index i equals the enum value for 0 to 3.
		for (int i = 1; i < idleAnimNames.Length; i++)
		{
			IdleAnim idleAnim = (IdleAnim)i;
			AnimatedProp.Animator.SetBool(idleAnimNames[i], idleAnim == a_idleAnim);
		}
		TriggerAnimation(Animation.Idle);
	}

	public void TriggerAnimation(Animation a_animation)
	{
		// The enum value indexes the names directly, which relies on Animation's values running 0,
		// 1 in declaration order.
		string a_animationName = AnimationNames[(int)a_animation];
		AnimatedProp.PlayAnimation(a_animationName);
	}

	public static void SetGlobalWormholeFade(float a_strength)
	{
		// Clamps before testing, so any strength at or below 0 turns the keyword off.
		a_strength = Mathf.Clamp01(a_strength);
		if (!Mathf.Approximately(a_strength, 0f))
		{
			Shader.EnableKeyword("WH_FADEOUT");
		}
		else
		{
			Shader.DisableKeyword("WH_FADEOUT");
		}
		Shader.SetGlobalFloat("_WHFadeoutStrength", a_strength);
	}

	public void SetWormholeFade(float a_strength)
	{
		// Unlike the global version, this test uses the unclamped value; for example, -0.5 turns
		// the keyword on while the strength sent is 0.
		bool a_enabled = !Mathf.Approximately(a_strength, 0f);
		a_strength = Mathf.Clamp01(a_strength);
		foreach (CardTemplateComponent component in m_components)
		{
			if (component.WearSprites != null)
			{
				foreach (UISprite spriteMesh in component.WearSprites)
				{
					SetWormholeFadeoutOnMaterial(spriteMesh.material, a_enabled, a_strength);
				}
			}
			if (component.WearLabels == null)
			{
				continue;
			}
			foreach (UILabel label in component.WearLabels)
			{
				SetWormholeFadeoutOnMaterial(label.material, a_enabled, a_strength);
			}
		}
		if (m_wearSprites != null)
		{
			foreach (UISprite wearSprite in m_wearSprites)
			{
				SetWormholeFadeoutOnMaterial(wearSprite.material, a_enabled, a_strength);
			}
		}
		if (m_wearLabels != null)
		{
			foreach (UILabel wearLabel in m_wearLabels)
			{
				SetWormholeFadeoutOnMaterial(wearLabel.material, a_enabled, a_strength);
			}
		}
		SetWormholeFadeoutOnMaterial(m_cardMesh.material, a_enabled, a_strength);
	}

	private void SetWormholeFadeoutOnMaterial(Material a_material, bool a_enabled, float a_strength)
	{
		if (a_enabled)
		{
			a_material.EnableKeyword("WH_FADEOUT");
		}
		else
		{
			a_material.DisableKeyword("WH_FADEOUT");
		}
		// Uses the property id cached in Awake rather than the name string.
		a_material.SetFloat(m_fadeoutStrengthShaderPropertyID, a_strength);
	}

	private void ApplyWearToSprites(IEnumerable<UISprite> a_sprites, CardRarity a_rarity, CardAppearance a_appearance, int a_seed)
	{
		if (a_sprites == null)
		{
			return;
		}
		foreach (UISprite a_sprite in a_sprites)
		{
			// The worn material replaces the widget's current one; the seed keeps the pattern
			// stable per card instance.
			a_sprite.material = a_appearance.AddWear(a_rarity, a_sprite.material, a_seed);
		}
	}

	private void RemoveWearFromSprites(IEnumerable<UISprite> a_sprites)
	{
		if (a_sprites == null)
		{
			return;
		}
		foreach (UISprite a_sprite in a_sprites)
		{
			a_sprite.material = null;
		}
	}

	private void ApplyWearToLabels(IEnumerable<UILabel> a_labels, CardRarity a_rarity, CardAppearance a_appearance, int a_seed)
	{
		if (a_labels == null)
		{
			return;
		}
		foreach (UILabel a_label in a_labels)
		{
			a_label.material = a_appearance.AddWear(a_rarity, a_label.material, a_seed);
		}
	}

	private void RemoveWearFromLabels(IEnumerable<UILabel> a_labels)
	{
		if (a_labels == null)
		{
			return;
		}
		foreach (UILabel a_label in a_labels)
		{
			a_label.material = null;
		}
	}

	private void ApplyRarityToSprites(IEnumerable<UISprite> a_sprites, CardManager.CardRaretyVariation a_rarity)
	{
		if (a_sprites == null)
		{
			return;
		}
		foreach (UISprite a_sprite in a_sprites)
		{
			a_sprite.atlas = a_rarity.CardAtlas;
		}
	}

	private void ApplyRarityToSpritesMaterial(IEnumerable<UISprite> a_sprites, CardManager.CardRaretyVariation a_rarity)
	{
		if (a_sprites == null)
		{
			return;
		}
		foreach (UISprite a_sprite in a_sprites)
		{
			a_sprite.material = a_rarity.SpriteMaterial;
		}
	}

	private void ApplyRarityToLabels(IEnumerable<UILabel> a_labels, CardManager.CardRaretyVariation a_rarity)
	{
		if (a_labels == null)
		{
			return;
		}
		foreach (UILabel a_label in a_labels)
		{
			a_label.bitmapFont = a_rarity.Font;
		}
	}
}
