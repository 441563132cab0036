/*
 * Builds and runs a clickable 3D token at runtime. Build resolves the owner to its asset-side
 * prefab through GetTokenOwnerPrefab, creates a GameObject on the "3DUI" layer, and calls Init.
 * Init sets up the animated model and routes selection from the model's collider to the token's
 * own UISelectable. Build calls Init straight after AddComponent, so Init has added that
 * UISelectable before Start subscribes the hover glow to it. DoActivate runs a coroutine that
 * plays the activation effects, waits for the reward display, fires the callback and then destroys
 * the token.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Token : MonoBehaviour
{
	public delegate void DataDelegate(List<Data> a_data);

	[Serializable]
	public class Data
	{
		public bool IsDLC;
		public StringLink Text;
		public LocalStringLibrary Library;
		public CardRewards Rewards = new CardRewards();

		public Data()
		{
		}

		/// <summary>
		/// Copies the four fields from a_data by assignment, and throws if a_data is null.
		/// </summary>
		public Data(Data a_data)
		{
			Rewards = a_data.Rewards;
			IsDLC = a_data.IsDLC;
			Text = a_data.Text;
			Library = a_data.Library;
		}
	}

	private TokenOwner m_owner;
	
	private List<Data> m_data;

	private AnimatedProp m_animatedProp;

	private MotionController m_tokenMotionController;

	private TokenNode m_tokenNode;

	private int m_boneIndex = -1;

	/// <summary>
	/// Defaults to TokenActivate; setting it to None makes Activate skip the voice trigger.
	/// </summary>
	private Voice.Trigger m_activateVoiceTrigger = Voice.Trigger.TokenActivate;


	public AnimatedProp AnimatedProp
	{
		get { return m_animatedProp; }
	}

	public int BoneIndex
	{
		get { return m_boneIndex; }
		set { m_boneIndex = value; }
	}

	/// <summary>
	/// Looks up the component on every call and returns the UISelectable that Init added to this
	/// GameObject.
	/// </summary>
	public UISelectable Selectable
	{
		get
		{
			return GetComponent<UISelectable>();
		}
	}
	public MotionController MotionController
	{
		get { return m_tokenMotionController; }
		set { m_tokenMotionController = value; }
	}

	public TokenNode Node
	{
		get { return m_tokenNode; }
		set { m_tokenNode = value; }
	}

	public Voice.Trigger ActivateVoiceTrigger
	{
		set { m_activateVoiceTrigger = value; }
	}

	public TokenOwner Owner
	{
		get { return m_owner; }
	}

	/// <summary>
	/// Maps a runtime owner to the owner held by the matching asset, by first checking Card, then
	/// Addon, then Shard. In the addon branch the owner is replaced only when both the asset and
	/// the runtime addon are TokenAddons and the runtime addon's TokenOwner is a_owner.
	/// </summary>
	public static TokenOwner GetTokenOwnerPrefab(TokenOwner a_owner)
	{
		Card card = a_owner.Card;
		Addon addon = a_owner.Addon;
		ShardType shard = a_owner.Shard;

		if (card != null)
		{
			Card assetCard = AssetManager.Instance.Cards.GetByGuid(card.AssetGuid);

			// Must only use if this is a trigger token, challenge tokens have a parent card but do not have a owner on the card
			if (card.TokenOwner == a_owner)
			{
				a_owner = assetCard.TokenOwner;
			}
			else
			{
				// This is a challenge token, use the challenge reward token
				ChallengeCard challengeCard = assetCard as ChallengeCard;
				a_owner = challengeCard.ChallengeRewardToken;
			}
		}
		else if (addon != null)
		{
			TokenAddon assetTokenAddon = AssetManager.Instance.Addons.GetByGuid(addon.AssetGuid) as TokenAddon;
			if (assetTokenAddon != null)
			{
				TokenAddon tokenAddon = addon as TokenAddon;
				if (tokenAddon != null && tokenAddon.TokenOwner == a_owner)
				{
					a_owner = assetTokenAddon.TokenOwner;
				}
			}
		}
		else
		{
			// Reached only when the owner has neither a card nor an addon.
			ShardType assetShard = AssetManager.Instance.ShardTypes.GetByGuid(shard.AssetGuid);
			if (assetShard != null)
			{
				TokenOwner shardTokenOwner = assetShard.GetOwnerPrefab(a_owner);
				if (shardTokenOwner != null)
				{
					a_owner = shardTokenOwner;
				}
			}
		}

		// Writes the library into the data entries of the resolved owner, which is usually the
		// asset-side owner, on every call.
		foreach (var data in a_owner.TokenDataCollection)
		{
			data.Library = a_owner.StringLibrary as LocalStringLibrary;
		}

		return a_owner;
	}

	// Instantiation (static builders)
	public static Token Build(TokenAppearance a_appearance, TokenOwner a_owner)
	{
		if (a_owner != null)
		{
			a_owner = GetTokenOwnerPrefab(a_owner);
		}

		// A null owner gives the object the name "Token (transfer)".
		string name = a_owner == null ? "transfer" : a_owner.name;
		GameObject go = new GameObject("Token (" + name + ")");
		go.layer = LayerMask.NameToLayer("3DUI");

		Token token = go.AddComponent<Token>();
		token.MotionController = go.AddComponent<MotionController>();

		token.Init(a_owner, a_appearance, go.AddComponent<AnimatedProp>());
		return token;
	}

	private void Start()
	{
		Selectable.OnHoverEvent += OnHovered;
	}

	public void Init(TokenOwner a_owner, TokenAppearance a_appearance, AnimatedProp a_animatedProp)
	{
		//Create the selectable.
		UISelectable selectable = gameObject.AddComponent<UISelectable>();

		m_owner = a_owner;
		m_animatedProp = a_animatedProp;
		m_animatedProp.Setup(a_appearance.ModelPrefab, a_appearance.EffectSetPrefab);

		// Only the first collider found under the model is wired up.
		Collider collider = m_animatedProp.Model.GetComponentInChildren<Collider>();
		if (collider != null)
		{
			collider.enabled = true;
			ColliderProxy proxy = collider.gameObject.AddComponent<ColliderProxy>();
			proxy.Subscribe(gameObject);
			UISelectable uiSelectable = collider.GetComponent<UISelectable>();
			if (uiSelectable == null)
			{
				uiSelectable = collider.gameObject.AddComponent<UISelectable>();
			}
			// Selection of the collider is passed on to the token's own selectable, so hover and
			// activation events reach this token.
			uiSelectable.sendToSelectable = selectable;
		}
	}

	public void DoActivate(Action<Token> a_callback)
	{
		StartCoroutine(Activate(a_callback));
	}
 
	private IEnumerator Activate(Action<Token> a_callback)
	{
		// Selection stays blocked from the start of the effect until the rewards have been
		// displayed.
		UISelection.BlockSelection(Selectable);
		m_animatedProp.TriggerEffect("activate_start");

		if (m_activateVoiceTrigger != Voice.Trigger.None)
		{
			Voice.Instance.PostTrigger(m_activateVoiceTrigger, m_owner);
		}
		yield return new WaitForSeconds(1.5f);
		
		HideModel();

		CardSetModifierContainer modifiers = DeckManager.Instance.CardSetModifierContainer;
		// Waits for the reward display, so the unlock and the callback run only after it finishes.
		yield return modifiers.DisplayRewards(m_owner.TokenDataCollection);

		UISelection.UnlockGroup(Selectable);

		if (a_callback != null)
		{
			a_callback(this);
		}

		// Cancels any pending Invoke of HideModel on this component before the GameObject is
		// destroyed.
		CancelInvoke("HideModel");
		Destroy(gameObject);
	}

	private void OnHovered(UISelectable a_selectable, bool a_hovered)
	{
		m_animatedProp.TriggerEffect(a_hovered ? "glow_start" : "glow_stop");
	}
	
	/// <summary>
	/// Disables only the first MeshRenderer and the first Collider under the model, so the token
	/// can no longer be seen or clicked while the rewards show.
	/// </summary>
	private void HideModel()
	{
		MeshRenderer meshRenderer = m_animatedProp.Model.GetComponentInChildren<MeshRenderer>();
		if (meshRenderer != null)
		{
			meshRenderer.enabled = false;
		}
		Collider collider = m_animatedProp.Model.GetComponentInChildren<Collider>();
		if (collider != null)
		{
			collider.enabled = false;
		}
	}
}
