/*
 * Shows the player's artifact ability as a radial HUD stat. The ratio fills as the cooldown runs,
 * a label or an infinite sprite shows the remaining quantity, and tween sets mark the empty,
 * refilled, ready, begin and complete states. Init reads the artifact from Player.Instance, builds
 * its HUD texture, subscribes to the ability's begin and complete events, and records whether it
 * is usable and cooling down. OnUpdate compares against those records to show or fade the widget.
 * PostCombatCleanup drops the handlers and the card.
 */
using System;
using UnityEngine;

public class PlayerArtifactUI : PlayerRadialStatUI
{
	[SerializeField]
	private UISprite m_backingSprite;

	[SerializeField]
	private UISprite m_infiniteSprite;

	[SerializeField]
	private Transform m_artefactHolder;

	[SerializeField]
	private UISprite m_chargedSprite;

	[SerializeField]
	private UITweener[] m_readyTweens;

	[SerializeField]
	private UITweener[] m_abilityBeginTweens;

	[SerializeField]
	private UITweener[] m_abilityCompleteTweens;

	[SerializeField]
	private UITweener[] m_emptyTweens;

	[SerializeField]
	private UITweener[] m_notEmptyTweens;

	[SerializeField]
	private UIPlayTween m_chargedTween;

	[SerializeField]
	private UISprite[] m_chargedSpriteLoop;

	private EquipmentCard m_card;

	private bool m_couldUse;

	private bool m_wasCoolingDown;

	private UITexture m_artefactSprite;

	protected override bool CanUpdate
	{
		get
		{
			return this.m_card != null && this.m_card.Ability != null;
		}
	}

	protected override string CurrentString
	{
		get
		{
			// A negative quantity shows no number; Init shows the infinite sprite for it instead.
			return (this.m_card.Ability.CurrentArtifactQuantity >= 0) ? IntStringLUT.GetString(this.m_card.Ability.CurrentArtifactQuantity) : string.Empty;
		}
	}

	protected override string TotalString
	{
		get
		{
			throw new NotSupportedException();
		}
	}

	private bool CoolingDown
	{
		get
		{
			return this.CanUpdate && this.m_card.Ability.IsCoolingDown;
		}
	}

	private bool CanUse
	{
		get
		{
			// Any nonzero quantity counts as usable, so a negative quantity is usable whenever the
			// card and ability exist.
			return this.CanUpdate && this.m_card.Ability.CurrentArtifactQuantity != 0;
		}
	}

	protected override float CalculateRatio()
	{
		if (!this.CanUse)
		{
			return 0f;
		}
		// Turns cooldown progress into fill: a CooldownPercent of 0.25 gives 0.75. An unusable
		// artifact reads 0.
		return 1f - this.m_card.Ability.CooldownPercent;
	}

	public override void PostCombatCleanup()
	{
		this.m_chargedSprite.gameObject.SetActive(false);
		if (this.m_card != null && this.m_card.Ability != null)
		{
			this.m_card.Ability.OnBegin -= this.OnAbilityBegin;
			this.m_card.Ability.OnComplete -= this.OnAbilityComplete;
			this.m_card.Ability.OnFail -= this.OnAbilityComplete;
		}
		this.m_card = null;
	}

	public override void Init()
	{
		// Cleanup runs first to remove handlers from any earlier card, so a second Init does not
		// attach them twice.
		this.PostCombatCleanup();
		this.CurrentLabel.enabled = false;
		this.OverlaySprite.gameObject.SetActive(false);
		this.m_backingSprite.gameObject.SetActive(false);
		this.m_artefactHolder.gameObject.SetActive(false);
		this.m_infiniteSprite.enabled = false;
		Player instance = Player.Instance;
		if (instance != null)
		{
			Artifact.Data artifact = instance.InventoryData.Artifact;
			if (artifact != null)
			{
				if (this.m_artefactSprite != null)
				{
					// The previous HUD texture is destroyed before a new one may be made, so
					// repeated Inits leave a single instance.
					UnityEngine.Object.Destroy(this.m_artefactSprite);
					this.m_artefactSprite = null;
				}
				if (artifact.Prefab != null)
				{
					Artifact artifact2 = artifact.Prefab.ResolveEquipmentPrefab() as Artifact;
					if (artifact2.HudTexturePrefab != null)
					{
						this.m_artefactSprite = UnityEngine.Object.Instantiate<UITexture>(artifact2.HudTexturePrefab);
						this.m_artefactSprite.transform.SetParent(this.m_artefactHolder, false);
						this.m_artefactSprite.depth = 100;
						// Points the holder's alpha and color tweens at the newly made texture.
						foreach (TweenAlpha tweenAlpha in this.m_artefactHolder.GetComponents<TweenAlpha>())
						{
							tweenAlpha.SetRect(this.m_artefactSprite);
						}
						foreach (TweenColor tweenColor in this.m_artefactHolder.GetComponents<TweenColor>())
						{
							tweenColor.SetWidget(this.m_artefactSprite);
						}
					}
				}
				this.m_card = artifact.Card;
				if (this.m_card != null)
				{
					this.OverlaySprite.gameObject.SetActive(true);
					this.m_backingSprite.gameObject.SetActive(true);
					this.m_artefactHolder.gameObject.SetActive(true);
					// Without an ability the quantity counts as 0, which leaves both the label and
					// the infinite sprite off.
					int currentArtifactQuantity = (this.m_card.Ability != null) ? this.m_card.Ability.CurrentArtifactQuantity : 0;
					if (this.m_card.Ability != null && currentArtifactQuantity >= 0)
					{
						this.CurrentLabel.enabled = true;
					}
					else if (currentArtifactQuantity < 0)
					{
						this.m_infiniteSprite.enabled = true;
					}
					if (this.m_card.Ability != null)
					{
						this.m_card.Ability.OnBegin += this.OnAbilityBegin;
						this.m_card.Ability.OnComplete += this.OnAbilityComplete;
					}
				}
			}
		}
		// These records are the baseline that OnUpdate compares against to detect changes.
		this.m_couldUse = this.CanUse;
		this.m_wasCoolingDown = this.CoolingDown;
		if (this.m_couldUse)
		{
			this.Show();
			this.StopTweens(this.m_emptyTweens);
			this.PlayTweens(this.m_notEmptyTweens, false);
			this.m_chargedTween.Play(true);
		}
		else
		{
			this.Fade(false);
			this.StopTweens(this.m_notEmptyTweens);
			this.PlayTweens(this.m_emptyTweens, false);
		}
		// The charged visuals show only when the artifact is usable and not cooling down.
		bool showCharged = this.m_couldUse && !this.m_wasCoolingDown;
		base.ToggleRepeatingChargeGoTween(this.m_chargedSpriteLoop, showCharged, 1f, 0f, 1f, 2f);
		this.m_chargedSprite.gameObject.SetActive(showCharged);
		this.RefreshVisibility();
	}

	protected override void OnUpdate()
	{
		bool canUse = this.CanUse;
		// Only a change in usability swaps the empty and not-empty tweens, so they are not
		// restarted every frame.
		if (this.m_couldUse != canUse)
		{
			if (canUse)
			{
				this.Show();
				this.StopTweens(this.m_emptyTweens);
				this.PlayTweens(this.m_notEmptyTweens, false);
			}
			else
			{
				this.Fade(false);
				this.StopTweens(this.m_notEmptyTweens);
				this.PlayTweens(this.m_emptyTweens, false);
			}
			this.m_couldUse = canUse;
		}
		// Cooldown changes are tracked only while usable; while unusable, m_wasCoolingDown keeps
		// its old value.
		if (canUse)
		{
			bool coolingDown = this.CoolingDown;
			if (this.m_wasCoolingDown != coolingDown)
			{
				if (coolingDown)
				{
					this.Fade(false);
				}
				else
				{
					this.Show();
				}
				this.m_wasCoolingDown = coolingDown;
			}
		}
	}

	protected override void UpdateRatio(float a_value, float a_smoothValue)
	{
		base.UpdateRatio(a_value, a_smoothValue);
		// Once the smoothed ratio reaches 1 with no cooldown, the ready tweens and charged visuals
		// play. OnAbilityBegin turns the charged visuals off again.
		if (a_smoothValue >= 1f && !this.CoolingDown)
		{
			this.PlayTweens(this.m_readyTweens, false);
			this.m_chargedTween.Play(true);
			base.ToggleRepeatingChargeGoTween(this.m_chargedSpriteLoop, true, 1f, 0f, 1f, 2f);
			this.m_chargedSprite.gameObject.SetActive(true);
		}
	}

	private void OnAbilityBegin(Ability a_ability)
	{
		this.PlayTweens(this.m_abilityBeginTweens, false);
		base.ToggleRepeatingChargeGoTween(this.m_chargedSpriteLoop, false, 1f, 0f, 1f, 2f);
		this.m_chargedSprite.gameObject.SetActive(false);
	}

	private void OnAbilityComplete(Ability a_ability)
	{
		this.PlayTweens(this.m_abilityCompleteTweens, false);
	}
}
