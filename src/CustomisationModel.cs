/*
 * Drives a customisable character prop on a customisation screen. Init or InitAsync stores the
 * gender, optional inventory data and default values, then loads the gender set. When no inventory
 * data is given it also attaches the default armour. It then sets the customisation animator
 * controller and triggers the idle animation. SetEthnicity loads an ethnicity set and marks the
 * model dirty. Refresh then swaps in the head for that ethnicity and reapplies skin and eye
 * materials, before applying each customisation value that SetValue reports as changed. Calls must
 * run in the order Init, SetEthnicity, Refresh, because Refresh reads the loaded gender and
 * ethnicity sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using UnityEngine;
using Debug = UnityEngine.Debug;

using Object = UnityEngine.Object;

public class CustomisationModel : AnimatedProp
{
	[SerializeField]
	private Inventory m_inventory;

	[SerializeField]
	private CustomisedModelHeadMover m_headMover;

	private PlayerGender m_gender;

	private CustomisationValues m_currentValues;

	private Model m_originHeadModel;

	/// <summary>
	/// Style attachments applied by the last Refresh; they are hidden when a different style set is
	/// loaded.
	/// </summary>
	private Model.PrefabAttach[] m_StyleModel = null;

	/// <summary>
	/// One armour instance per attach node found in LoadArmour; stays null until LoadArmour has
	/// run.
	/// </summary>
	private List<Model> m_armorAttachModels;

	/// <summary>
	/// Heads created per ethnicity and reused by Refresh, which keeps only the current one active.
	/// </summary>
	private Dictionary<PlayerEthnicity, Model> m_loadedHeads;

	private Armour m_defaultArmour;

	/// <summary>
	/// Last armour instance created by LoadArmour; UpdateSigil works on this one only.
	/// </summary>
	private Model m_armorModel;

	private PlayerGenderSet m_currentGenderSet;

	private PlayerEthnicitySet m_currentEthnicitySet;

	private PlayerColourSet m_currentColourSet;

	private PlayerStyleSet m_currentStyleSet;

	/// <summary>
	/// Hair colour and warpaint values cached here so UpdateHairOcclusion can reuse them when
	/// another setting changes.
	/// </summary>
	private int m_hairColour;

	private int m_warpaint;

	private int m_warpaintColour;

	/// <summary>
	/// Set by SetEthnicity or IsDirty; Refresh rebuilds head, skin and eye materials only while it
	/// is set, then clears it.
	/// </summary>
	private bool m_isDirty;

	/// <summary>
	/// Stops a repeated Init from attaching the default armour a second time.
	/// </summary>
	private bool m_armourLoaded;

	public static readonly string Anim_CustomizationIdle = "CustomizationIdle";

	public static readonly string Anim_CustomizationHood = "CustomizationHoodReveal";

	public static readonly string Anim_CustomisationHoodRevealIdle = "CustomisationHoodRevealIdle";

	public static readonly string Anim_CustomisationTurn = "CustomisationTurn";

	public static readonly string Anim_CustomisationTurnIdle = "CustomisationTurnIdle";

	private Model m_attachedModel;

	private Inventory.Data m_inventoryData;

	public PlayerGender Gender
	{
		get
		{
			return this.m_gender;
		}
	}

	public PlayerEthnicity Ethnicity
	{
		get
		{
			return (PlayerEthnicity)this.m_currentValues.GetValue(CustomisationCard.CustomisationType.Origin);
		}
	}

	public CustomisationValues CurrentValues
	{
		get
		{
			return this.m_currentValues;
		}
	}

	public PlayerGenderSet CurrentGenderSet
	{
		get
		{
			return this.m_currentGenderSet;
		}
	}

	public PlayerEthnicitySet CurrentEthnicitySet
	{
		get
		{
			return this.m_currentEthnicitySet;
		}
	}

	public bool IsDirty
	{
		set
		{
			this.m_isDirty = value;
		}
	}

	/// <summary>
	/// Coroutine form of Init that waits for asset bundle loads, so the caller must run or yield
	/// it.
	/// </summary>
	public IEnumerator InitAsync(PlayerGender a_gender, PlayerEthnicity a_origin, Armour a_defaultArmour, Inventory.Data a_inventoryData = null)
	{
		this.m_gender = a_gender;
		this.m_inventoryData = a_inventoryData;
		this.m_currentValues = new CustomisationValues();
		this.m_currentValues.SetDefaults((int)a_gender, (int)a_origin);
		this.m_defaultArmour = a_defaultArmour;
		this.m_loadedHeads = new Dictionary<PlayerEthnicity, Model>();
		// Yielding the nested coroutine keeps InitAsync running until the model has its animator
		// controller and idle animation.
		yield return StartCoroutine(InitModelAsync());
		yield break;
	}

	private IEnumerator InitModelAsync()
	{
		AssetBundleLoadAssetOperation genderLoadOp = Player.Instance.Customisation.LoadGenderSetAsync(m_gender);
		// The load operation is stepped by hand, and each of its Current values is yielded to
		// Unity until loading ends.
		while (genderLoadOp.MoveNext())
		{
			yield return genderLoadOp.Current;
		}
		GameObject genderGO = genderLoadOp.GetAsset<GameObject>();
		this.m_currentGenderSet = genderGO.GetComponent<PlayerGenderSet>();
		// With inventory data the armour comes from LoadEquipment instead, so the default armour
		// is skipped.
		if (this.m_inventoryData == null && !this.m_armourLoaded)
		{
			yield return StartCoroutine(LoadArmour(this.m_gender, this.m_defaultArmour));
		}
		Animator a = this.Model.Animator;
		if (a != null)
		{
			AssetBundleLoadAssetOperation animationLoadOp = m_currentGenderSet.LoadCustomisationAnimatorControllerAsync();
			while (animationLoadOp.MoveNext())
			{
				yield return animationLoadOp.Current;
			}
			a.runtimeAnimatorController = animationLoadOp.GetAsset<RuntimeAnimatorController>();
		}
		PlayAnimation(CustomisationModel.Anim_CustomizationIdle);
	}

	/// <summary>
	/// Synchronous variant, but the armour load is only started as a coroutine, so
	/// m_armorAttachModels can still be null after this returns.
	/// </summary>
	public void Init(PlayerGender a_gender, PlayerEthnicity a_origin, Armour a_defaultArmour, Inventory.Data a_inventoryData = null)
	{
		this.m_gender = a_gender;
		this.m_inventoryData = a_inventoryData;
		this.m_currentValues = new CustomisationValues();
		this.m_currentValues.SetDefaults((int)a_gender, (int)a_origin);
		this.m_defaultArmour = a_defaultArmour;
		this.m_loadedHeads = new Dictionary<PlayerEthnicity, Model>();
		this.InitModel();
	}

	public void Show(bool show)
	{
		base.Model.gameObject.SetActive(show);
		if (show)
		{

			this.PlayAnimation(CustomisationModel.Anim_CustomizationIdle);

			// Reapplies hair occlusion only once a style has been applied by Refresh.
			if (this.m_currentStyleSet != null)
			{
				UpdateHairOcclusion(this.CurrentEthnicitySet, this.m_currentStyleSet);
			}

		}
	}

	public void PlayAnimation(string a_animationName)
	{
		base.Model.AnimatorProxy.Trigger(a_animationName);
	}

	public void ToggleHeadMover(bool a_enable)
	{
		if (this.m_headMover != null)
		{
			// Passing null detaches the head mover from the animator.
			this.m_headMover.SetAnimator(!a_enable ? null : base.Model.Animator);
		}
	}

	private void InitModel()
	{
		this.m_currentGenderSet = Player.Instance.Customisation.LoadGenderSet(this.m_gender);
		if (this.m_inventoryData == null && !this.m_armourLoaded)
		{
			base.StartCoroutine(this.LoadArmour(this.m_gender, this.m_defaultArmour));
		}
		Animator animator = base.Model.Animator;
		if (animator != null)
		{
			animator.runtimeAnimatorController = this.m_currentGenderSet.LoadCustomisationAnimatorController();
		}
		this.PlayAnimation(CustomisationModel.Anim_CustomizationIdle);
	}

	private IEnumerator LoadArmour(PlayerGender a_gender, Armour a_defaultArmour)
	{
		AssetBundleLoadAssetOperation modelLoadOp = a_defaultArmour.LoadModelPrefabAsync(a_gender);
		while (modelLoadOp.MoveNext())
		{
			yield return modelLoadOp.Current;
		}
		GameObject armourModelGO = modelLoadOp.GetAsset<GameObject>();
		Model model = armourModelGO.GetComponent<Model>();
		this.m_armorAttachModels = new List<Model>();
		if (model != null)
		{
			// ModelAttach holds comma-separated attach node names; each name that matches a node
			// gets its own armour instance, and names with no node are skipped.
			string[] attachments = a_defaultArmour.ModelAttach.Split(new char[]
			{
				','
			});
			foreach (string attachment in attachments)
			{
				Transform transform = base.Model.FindAttachNode(attachment);
				if (transform)
				{
					Model model2 = Model.Create(model, transform, this, null);
					this.m_armorAttachModels.Add(model2);
					this.m_armorModel = model2;
				}
			}
		}
		// Set even when the prefab had no Model component, so no retry happens.
		this.m_armourLoaded = true;
	}

	/// <summary>
	/// SetValue returns whether the value changed; force reloads the set even when it did not.
	/// Visuals change only on the next Refresh.
	/// </summary>
	public void SetEthnicity(PlayerEthnicity a_ethnicity, bool force = false)
	{
		bool changed = this.m_currentValues.SetValue(CustomisationCard.CustomisationType.Origin, (int)a_ethnicity);
		if (changed || force)
		{
			this.m_currentEthnicitySet = this.m_currentGenderSet.LoadEthnicitySet(a_ethnicity);
			this.m_isDirty = true;
		}
	}

	public void LoadEquipment()
	{
		// Needs both the inventory data passed to Init and a serialized Inventory.
		if (this.m_inventoryData != null && this.m_inventory != null)
		{
			this.m_inventory.Init(this.m_inventoryData);
			this.m_inventory.CreateArmour();
			this.m_inventory.CreateHelm();
		}
	}

	public void HideHood()
	{
		// Only affects a model attached through AttachModel.
		if (this.m_attachedModel != null)
		{
			StartCoroutine(this.FadeHood());
		}
	}

	private IEnumerator FadeHood()
	{
		List<Material> materials = new List<Material>();
		foreach (SkinnedAttachment skinnedAttachment in this.m_attachedModel.SkinnedAttachments)
		{
			// Renderer.material yields a per-renderer material instance, so the fade keyword and
			// strength touch only this model.
			Material material = skinnedAttachment.GetComponent<SkinnedMeshRenderer>().material;
			material.EnableKeyword("FADEOUT_ON");
			materials.Add(material);
		}
		float startTime = Time.time;
		float duration = 0.3f;
		float percent = 0f;
		// Fade runs 0.3 s. Percent is elapsed time over duration, clamped; for example 0.15 s
		// elapsed gives 0.5. The loop yields first, so the first strength is set one frame later.
		while (percent < 1f)
		{
			yield return null;
			percent = Mathf.Clamp01((Time.time - startTime) / duration);
			for (int i = 0; i < materials.Count; i++)
			{
				materials[i].SetFloat("_FadeoutStrength", percent);
			}
		}
		// Once fully faded, the renderers are disabled rather than destroyed.
		foreach (SkinnedAttachment skinnedAttachment2 in this.m_attachedModel.SkinnedAttachments)
		{
			skinnedAttachment2.GetComponent<SkinnedMeshRenderer>().enabled = false;
		}
		yield break;
	}

	/// <summary>
	/// For each customisation type, SetValue compares the passed values with the current ones and
	/// returns true on a change; only changed types are reapplied.
	/// </summary>
	public void Refresh(CustomisationValues a_values)
	{
		if (this.m_isDirty)
		{
			this.m_currentValues.MarkAsDirty();
			if (this.m_originHeadModel != null)
			{
				// The previous head is hidden, not destroyed, so it stays in m_loadedHeads for
				// reuse.
				this.m_originHeadModel.gameObject.SetActive(false);
			}
			Model model;
			// When no head is cached and the ethnicity set has no prefab, model stays null and
			// head-dependent steps below are skipped.
			if (!this.m_loadedHeads.TryGetValue(this.Ethnicity, out model))
			{
				if (this.m_currentEthnicitySet.HeadModelPrefab != null)
				{
					model = Model.Create(this.m_currentEthnicitySet.HeadModelPrefab, base.Model.transform, this, null);
					this.m_loadedHeads[this.Ethnicity] = model;
				}
			}
			else
			{
				model.gameObject.SetActive(true);
			}
			this.m_originHeadModel = model;
			PlayerSkinReplacement componentInChildren = (this.m_originHeadModel != null) ? this.m_originHeadModel.GetComponentInChildren<PlayerSkinReplacement>() : null;
			if (componentInChildren != null)
			{
				componentInChildren.ApplySkinReplacement();
			}
			// Armour skin parts take the ethnicity's skin material and the skin replacement from
			// their own model's PlayerSkin.
			if (this.m_armorAttachModels != null)
			{
				foreach (Model model2 in this.m_armorAttachModels)
				{
					foreach (SkinnedAttachment skinnedAttachment in model2.SkinnedAttachments)
					{
						PlayerSkinMaterial componentInChildren2 = skinnedAttachment.GetComponentInChildren<PlayerSkinMaterial>();
						if (componentInChildren2 != null)
						{
							componentInChildren2.Apply(this.m_currentEthnicitySet.SkinMaterial);
						}
						PlayerSkinReplacement componentInChildren3 = skinnedAttachment.GetComponentInChildren<PlayerSkinReplacement>();
						if (componentInChildren3 != null)
						{
							PlayerSkin componentInChildren4 = model2.GetComponentInChildren<PlayerSkin>();
							componentInChildren3.Apply(componentInChildren4);
						}
					}
				}
			}
			if (this.m_currentEthnicitySet.EyeMaterial != null)
			{
				// Every renderer under the "eyes" attach nodes gets the ethnicity's eye material.
				Transform[] eyeNodes = base.Model.FindMultiAttachNode("eyes");
				foreach (Transform transform in eyeNodes)
				{
					Renderer eyeRenderer = transform.GetComponent<Renderer>();
					eyeRenderer.sharedMaterial = this.m_currentEthnicitySet.EyeMaterial;
				}
			}
			this.m_isDirty = false;
		}
		if (this.m_currentValues.SetValue(CustomisationCard.CustomisationType.Style, a_values))
		{
			PlayerStyleSet currentStyleSet = this.m_currentStyleSet;
			this.m_currentStyleSet = this.CurrentGenderSet.LoadStyleSet(this.m_currentValues.GetValue(CustomisationCard.CustomisationType.Style));
			// Reference comparison: when LoadStyleSet returns the same set again, existing
			// attachments are left as they are.
			bool styleChanged = currentStyleSet != this.m_currentStyleSet;
			if (this.m_StyleModel != null)
			{
				// Attachments of the old style are hidden and their skin replacements cleared
				// against the body's PlayerSkin.
				if (styleChanged)
				{
					foreach (Model.PrefabAttach prefabAttach in this.m_StyleModel)
					{
						if (prefabAttach.Instance != null)
						{
							prefabAttach.Instance.gameObject.SetActive(false);
							Model styleModel = prefabAttach.Instance.GetComponent<Model>();
							if (styleModel != null)
							{
								foreach (SkinnedAttachment skinnedAttachment2 in styleModel.SkinnedAttachments)
								{
									PlayerSkinReplacement skinReplacement = skinnedAttachment2.GetComponent<PlayerSkinReplacement>();
									if (skinReplacement != null)
									{
										PlayerSkin playerSkin = base.Model.gameObject.GetComponent<PlayerSkin>();
										skinReplacement.Clear(playerSkin);
									}
								}
							}
						}
					}
				}
			}
			if (this.m_currentStyleSet != null)
			{
				PlayerSkin playerSkin = base.Model.gameObject.GetComponent<PlayerSkin>();
				// Starts from the helm group's renderers; new style instances are appended and the
				// list is written back below.
				List<Renderer> renderers = new List<Renderer>(playerSkin.HelmSkinGroup.Renderers);
				Model.PrefabAttach[] playerStyles = this.m_currentStyleSet.m_playerStyles;
				for (int i = 0; i < playerStyles.Length; i++)
				{
					Model.PrefabAttach prefabAttach2 = playerStyles[i];
					if (prefabAttach2.m_prefab != null)
					{
						// Each PrefabAttach is instantiated once, under the helm group's parent if
						// it has one, else under its named attach node.
						if (prefabAttach2.Instance == null)
						{
							Transform parent = (!(playerSkin.HelmSkinGroup.Parent != null)) ? base.Model.FindAttachNode(prefabAttach2.m_attachTo) : playerSkin.HelmSkinGroup.Parent;
							prefabAttach2.Instance = ObjectUtils.Instantiate(prefabAttach2.m_prefab, parent, false);
							Model styleModel = prefabAttach2.Instance.GetComponent<Model>();
							if (styleModel != null)
							{
								styleModel.Init(this, null);
								renderers.AddRange(prefabAttach2.Instance.GetComponentsInChildren<Renderer>());
							}
							else
							{
								DynamicBone dynamicBone = prefabAttach2.Instance.GetComponent<DynamicBone>();
								if (dynamicBone)
								{
									DynamicBoneCollider[] componentsInChildren = base.Model.gameObject.GetComponentsInChildren<DynamicBoneCollider>();
									// The dynamic bone only collides with body colliders whose
									// layer matches this attachment's layer.
									dynamicBone.m_Colliders = componentsInChildren.Where((DynamicBoneCollider c) => c.m_layer == prefabAttach2.m_dynamicBoneLayer).ToList<DynamicBoneCollider>();
								}
								renderers.AddRange(prefabAttach2.Instance.GetComponentsInChildren<Renderer>());
							}
						}
						else if (styleChanged)
						{
							// An already created instance is shown again and its skin replacement
							// reapplied when the style changes back to it.
							prefabAttach2.Instance.gameObject.SetActive(true);
							Model styleModel = prefabAttach2.Instance.GetComponent<Model>();
							if (styleModel != null)
							{
								foreach (SkinnedAttachment skinnedAttachment3 in styleModel.SkinnedAttachments)
								{
									PlayerSkinReplacement skinReplacement = skinnedAttachment3.GetComponent<PlayerSkinReplacement>();
									if (skinReplacement != null)
									{
										skinReplacement.ApplySkinReplacement();
									}
								}
							}
						}
					}
				}
				playerSkin.HelmSkinGroup.Renderers = renderers.ToArray();
				this.m_StyleModel = playerStyles;
			}
		}
		if (this.m_currentValues.SetValue(CustomisationCard.CustomisationType.Sigil, a_values))
		{
			this.UpdateSigil();
		}
		if (this.m_currentValues.SetValue(CustomisationCard.CustomisationType.Colour, a_values))
		{
			this.UpdateColour(this.m_currentValues.GetValue(CustomisationCard.CustomisationType.Colour));
		}
		if (this.m_currentValues.SetValue(CustomisationCard.CustomisationType.HairColour, a_values))
		{
			this.UpdateHairColour(this.m_currentValues.GetValue(CustomisationCard.CustomisationType.HairColour));
		}
		// Warpaint is compared on its own line so the colour comparison still runs and is stored
		// when warpaint changed too.
		bool warpaintChanged = this.m_currentValues.SetValue(CustomisationCard.CustomisationType.Warpaint, a_values);
		if (this.m_currentValues.SetValue(CustomisationCard.CustomisationType.WarpaintColour, a_values) || warpaintChanged)
		{
			this.UpdateWarpaint(this.m_currentValues.GetValue(CustomisationCard.CustomisationType.Warpaint), this.m_currentValues.GetValue(CustomisationCard.CustomisationType.WarpaintColour));
		}
		// Hair occlusion is reapplied on every Refresh whenever a style is set, even if nothing
		// changed.
		if (this.m_currentStyleSet != null)
		{
			this.UpdateHairOcclusion(this.CurrentEthnicitySet, this.m_currentStyleSet);
		}
	}

	private void UpdateSigil()
	{
		if (this.m_armorModel != null)
		{
			this.m_armorModel.UpdateAccessories(this);
			ModelAttachmentSigil componentInChildren = this.m_armorModel.GetComponentInChildren<ModelAttachmentSigil>();
			if (componentInChildren != null)
			{
				componentInChildren.SetCustomSigil(this, this.m_currentValues.GetValue(CustomisationCard.CustomisationType.Sigil));
			}
		}
	}

	private void UpdateHairOcclusion(PlayerEthnicitySet a_playerEthnicity, PlayerStyleSet a_playerStyle)
	{
		if (this.m_originHeadModel != null)
		{
			foreach (SkinnedAttachment skinnedAttachment in this.m_originHeadModel.SkinnedAttachments)
			{
				PlayerHairOcclusion component = skinnedAttachment.GetComponent<PlayerHairOcclusion>();
				if (component != null)
				{
					// Styles without colour use the bald stubble colour; others use the stubble
					// colour of the cached hair colour.
					Color baldStubbleColour = (!a_playerStyle.m_hasColour) ? Player.Instance.Customisation.GetBaldStubbleColour() : Player.Instance.Customisation.GetHairColourForIndex(this.m_hairColour).StubbleColour;
					PlayerWarpaintSet.WarpaintSetData warpaintForIndex = Player.Instance.Customisation.GetWarpaintForIndex(this.m_warpaint);
					component.Apply(a_playerStyle.m_hairBlendMask, a_playerStyle.m_hairStubbleMask, warpaintForIndex.WarpaintMask, this.m_warpaintColour, a_playerStyle.m_hairStubbleAmount, baldStubbleColour);
				}
			}
		}
	}

	public void AttachModel(Model a_model)
	{
		if (a_model != null)
		{
			// Replaces the reference used by HideHood; an earlier attached model is not removed.
			this.m_attachedModel = Model.Create(a_model, base.Model.transform, this, null);
		}
	}

	public void AttachSkinnedMesh(SkinnedAttachment a_skinnedAttachment)
	{
		// The copy is parented to the animator transform and its bones remapped to this rig; its
		// name is set to the source name.
		Transform animatorTransform = base.Model.Animator.transform;
		SkinnedAttachment skinnedAttachment = ObjectUtils.Instantiate<SkinnedAttachment>(a_skinnedAttachment, animatorTransform, false);
		skinnedAttachment.name = a_skinnedAttachment.name;
		skinnedAttachment.RemapBones(animatorTransform);
	}

	public void UpdateColour(int a_colour)
	{
		// Applies the colour set to every armour colour texture, then to the first one found on
		// the body.
		this.m_currentColourSet = this.m_currentGenderSet.LoadColourSet(a_colour);
		if (this.m_armorAttachModels != null)
		{
			foreach (Model model in this.m_armorAttachModels)
			{
				foreach (SkinnedAttachment skinnedAttachment in model.SkinnedAttachments)
				{
					PlayerColourTexture[] componentsInChildren = skinnedAttachment.GetComponentsInChildren<PlayerColourTexture>();
					if (componentsInChildren != null)
					{
						foreach (PlayerColourTexture colour in componentsInChildren)
						{
							this.UpdateFromSet(this.m_currentColourSet, colour);
						}
					}
				}
			}
		}
		PlayerColourTexture componentInChildren = base.Model.GetComponentInChildren<PlayerColourTexture>();
		if (componentInChildren != null)
		{
			this.UpdateFromSet(this.m_currentColourSet, componentInChildren);
		}
	}

	public void UpdateHairColour(int a_hairColour)
	{
		PlayerHairColour[] componentsInChildren = base.Model.GetComponentsInChildren<PlayerHairColour>();
		foreach (PlayerHairColour playerHairColour in componentsInChildren)
		{
			playerHairColour.Apply(a_hairColour);
		}
		// Stored for later hair occlusion updates.
		this.m_hairColour = a_hairColour;
	}

	public void UpdateWarpaint(int a_warpaint, int a_warpaintColour)
	{
		this.m_warpaint = a_warpaint;
		this.m_warpaintColour = a_warpaintColour;
		this.UpdateHairOcclusion(this.m_currentEthnicitySet, this.m_currentStyleSet);
	}

	private void UpdateFromSet(PlayerColourSet a_colourSet, PlayerColourTexture a_colour)
	{
		// Material types not listed here leave the texture unchanged.
		switch (a_colour.MaterialType)
		{
		case PlayerColourSet.ColourSkinType.Armor:
			a_colour.Apply(a_colourSet.ArmorMaterial);
			break;
		case PlayerColourSet.ColourSkinType.Arms:
			a_colour.Apply(a_colourSet.ArmMaterial);
			break;
		case PlayerColourSet.ColourSkinType.Model:
			a_colour.Apply(a_colourSet.ModelMaterial);
			break;
		case PlayerColourSet.ColourSkinType.Cape:
			a_colour.Apply(a_colourSet.CapeMaterial);
			break;
		}
	}
}
