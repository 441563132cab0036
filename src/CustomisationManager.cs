/*
 * Places companion models into the customisation scene and applies their visual effects.
 * LoadCurrentCompanion or LoadCompanions chooses spawn transforms by companion type and rarity,
 * builds an AnimatedProp from each card's AI controller, and records it in m_currentCompanions,
 * which ApplyCompanionEffects later walks. The component is also a singleton that
 * CustomisationHelper reads prefabs from, and it counts time while the player is active.
 */
using Fentera;
using Fentera.Cameras;
using Fentera.EnvironmentalStates;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CustomisationManager : MonoBehaviour
{
	/// <summary>
	/// A spawn point used for a solo companion of one rarity.
	/// </summary>
	[Serializable]
	public class RarityTransformVariation
	{
		public CardRarity Rarity;
		public Transform SpawnPoint;
	}

	/// <summary>
	/// Per-type spawn points: SpawnPoint when several companions are shown, and SoloSpawnPoint or a
	/// rarity variation when only one is.
	/// </summary>
	[Serializable]
	public class CompanionSpawnLocation
	{
		public CompanionType CompanionType;
		public Transform SpawnPoint;
		public Transform SoloSpawnPoint;
		public RarityTransformVariation[] SoloRarityVariations;
	}
	
	[Serializable]
	public class CompanionAnimator
	{
		public CompanionType CompanionType;
		public RuntimeAnimatorController AnimatorController;
	}

	/// <summary>
	/// One spawned companion, kept so ApplyCompanionEffects can look up effects by type and rarity.
	/// </summary>
	public struct CompanionVisual
	{
		public CompanionType CompanionType;
		public AnimatedProp Prop;
		public CardRarity Rarity;
	}

	[SerializeField]
	private CustomisedModelDisplay m_customModelDisplay = null;
	[SerializeField]
	private UICustomisation m_customisationPrefab = null;
	[SerializeField]
	private PlayerCamera m_customisationCameraPrefab = null;
	[SerializeField]
	private Transform m_cardContainer = null;
	[SerializeField]
	private EnvironmentStateManager m_customisationEnvironment = null;
	/// <summary>
	/// Animator state played only on a companion shown alone.
	/// </summary>
	private static string Anim_CustomizationLounge = "CustomizationLounge";
	
	[Header("Spawn Points")]
	[SerializeField]
	private Transform m_SoloCompanionSpawn = null;
	[SerializeField]
	private CompanionSpawnLocation[] m_CompanionLocations = null;

	[SerializeField]
	private CustomisationIdleAnimations m_companionIdleAnimations = null;
	[SerializeField]
	private CustomisationCompanionEffects m_companionEffects = null;

	private static CustomisationManager m_instance = null;

	public static CustomisationManager Instance => m_instance;

	public CustomisedModelDisplay CustomModelDisplay => m_customModelDisplay;

	public UICustomisation UICustomisationPrefab => m_customisationPrefab;

	public PlayerCamera CustomisationCameraPrefab => m_customisationCameraPrefab;

	public Transform CardContainer => m_cardContainer;

	public LightIntensityTween[] CharacterLights => CustomModelDisplay.CharacterLights;

	public EnvironmentStateManager CustomisationEnvironment => m_customisationEnvironment;

	public float Timer => m_timer;

	private float m_timer = 0f;

	/// <summary>
	/// Filled by RegisterCompanionVisual and cleared only on destroy.
	/// </summary>
	private List<CompanionVisual> m_currentCompanions = new List<CompanionVisual>();

	private void Awake()
	{
		m_instance = this;
	}

	/// <summary>
	/// The static reference is cleared only if it still points at this object, so a newer instance
	/// keeps it.
	/// </summary>
	private void OnDestroy()
	{
		m_currentCompanions.Clear();
		if (m_instance == this)
		{
			m_instance = null;
		}
	}

	/// <summary>
	/// The timer advances only while both managers exist and the last button press is more recent
	/// than the challenge idle time, so it measures active time.
	/// </summary>
	private void Update()
	{
		if (InputManager.Instance && ChallengeManager.Instance && InputManager.Instance.TimeSinceAnyButtonDown < ChallengeManager.Instance.IdleTime)
		{
			m_timer += Time.deltaTime;
		}
	}

	/// <summary>
	/// Handles each registered companion that has effects for its type and rarity. Shader events
	/// fire only when the animator's object has AnimatorEvents, and a configured effect set is
	/// swapped in before the named effects are triggered on the model.
	/// </summary>
	public void ApplyCompanionEffects()
	{
		foreach (CompanionVisual compVis in m_currentCompanions)
		{
			var effects = m_companionEffects.GetCompanionEffects(compVis.CompanionType, compVis.Rarity);
			if (effects != null)
			{
				var animationEvents = compVis.Prop.Animator.GetComponent<AnimatorEvents>();

				if (animationEvents != null)
				{
					foreach (string shaderEffect in effects.ShaderEffects)
					{
						animationEvents.TriggerUnmanagedShaderAnimationEvent(shaderEffect);
					}
				}

				if (effects.EffectSet != null)
				{
					compVis.Prop.SetEffectSet(effects.EffectSet);
				}

				foreach (string effect in effects.EffectEffects)
				{
					compVis.Prop.EffectSet.Trigger(effect, compVis.Prop.Model, null);
				}
			}
		}
	}

	/// <summary>
	/// A single card goes to its solo spawn point and plays the lounge animation; any other count
	/// is handed to LoadCompanions.
	/// </summary>
	public void LoadCurrentCompanion(List<CompanionCard> a_currentCompanion)
	{
		if (a_currentCompanion.Count == 1)
		{
			AnimatedProp prop = LoadCompanion(a_currentCompanion[0], GetSoloSpawnLocation(a_currentCompanion[0]));
			prop.PlayAnimation(Anim_CustomizationLounge);
			RegisterCompanionVisual(a_currentCompanion[0], prop);
		}
		else
		{
			LoadCompanions(a_currentCompanion);
		}
	}

	/// <summary>
	/// Uses the first template of the card's AI spawner to find the AI prefab and its Controller,
	/// whose model and effect set build the prop. The AnimatedProp is added onto the spawn
	/// transform itself. Returns null when there are no templates, the first ref is null, or no
	/// Controller exists.
	/// </summary>
	private AnimatedProp LoadCompanion(CompanionCard a_companionCard, Transform a_transform)
	{
		var spawner = a_companionCard.AISpawnerPrefab;
		AISpawner.Template[] templates = spawner.Templates;
		if (templates.Length > 0)
		{
			AIRef firstTemplateRef = templates[0].Ref;
			if (firstTemplateRef != null)
			{
				AI prefab = firstTemplateRef.ResolveAIPrefab();
				Controller controller = prefab.GetComponent<Controller>();
				if (controller != null)
				{
					AnimatedProp prop = a_transform.gameObject.AddComponent<AnimatedProp>();
					prop.Setup(controller.ModelPrefab, controller.EffectSet);
					// The idle controller from the asset replaces the model's default only when
					// one is found.
					RuntimeAnimatorController anim = m_companionIdleAnimations.GetAnimationControllerForCompanion(a_companionCard);
					if (anim != null)
					{
						prop.Animator.runtimeAnimatorController = anim;
					}

					ModelAttachmentCard att = prop.Model.GetComponent<ModelAttachmentCard>();
					if (att != null)
					{
						att.InitCardAccessories(a_companionCard.CardData.Id);
					}
					return prop;
				}
			}
		}
		return null;
	}

	public void LoadCompanions(List<CompanionCard> a_companionCards)
	{
		if (a_companionCards.Count == 1)
		{
			AnimatedProp prop = LoadCompanion(a_companionCards[0], GetSoloSpawnLocation(a_companionCards[0]));
			prop.PlayAnimation(Anim_CustomizationLounge);
			RegisterCompanionVisual(a_companionCards[0], prop);
		}
		else
		{
			// Each card goes to the first location whose type it contains; cards with no matching
			// location are neither loaded nor registered.
			foreach (CompanionCard companion in a_companionCards)
			{
				var companionLocation = m_CompanionLocations.FirstOrDefault(c => companion.ContainsCompanionType(c.CompanionType));
				if (companionLocation != null)
				{
					AnimatedProp prop = LoadCompanion(companion, companionLocation.SpawnPoint);
					RegisterCompanionVisual(companion, prop);
				}
			}
		}
	}

	private void RegisterCompanionVisual(CompanionCard a_card, AnimatedProp a_prop)
	{
		// The card's full type mask is stored, and that mask is what the effect lookup later
		// receives.
		m_currentCompanions.Add(new CompanionVisual()
		{
			CompanionType = a_card.CompanionTypeMask,
			Rarity = a_card.Rarity,
			Prop = a_prop
		});
	}

	/// <summary>
	/// Rarity variations are checked in order and the first match wins. Without a match the
	/// location's solo point is used, and a card with no location falls back to
	/// m_SoloCompanionSpawn.
	/// </summary>
	public Transform GetSoloSpawnLocation(CompanionCard a_companionCard)
	{
		var companionLocation = m_CompanionLocations.FirstOrDefault(c => a_companionCard.ContainsCompanionType(c.CompanionType));
		if (companionLocation != null)
		{
			if (companionLocation.SoloRarityVariations != null)
			{
				for (int i = 0; i < companionLocation.SoloRarityVariations.Length; ++i)
				{
					if (companionLocation.SoloRarityVariations[i].Rarity == a_companionCard.Rarity)
					{
						return companionLocation.SoloRarityVariations[i].SpawnPoint;
					}
				}
			}
			return companionLocation.SoloSpawnPoint;
		}
		else
		{
			return m_SoloCompanionSpawn;
		}
	}
}
