/*
 * One entry in the add-on content list, backed either by an addon set or by a generic content feed
 * entry. Each accessor reads from the addon set when one is present and otherwise from the feed
 * entry. Init fills the banner, smoke gradient, labels and image, then SetState shows the banner
 * that matches Claimed, Free or Paid. OnItemHovered tweens the offset, alpha and smoke toward
 * targets, and the seen state is a profile integer keyed on the source's name plus _seen.
 */
using Fentera.Data;
using UnityEngine;

public class AddonContentUIItem : MonoBehaviour
{
	[Header("Elements")]
	[SerializeField] private Transform m_offsetPivot = null;
	[SerializeField] private UITexture m_texture = null;
	[SerializeField] private UILabel m_titleLabel = null;
	[SerializeField] private UILabel m_subheadingLabel = null;
	[SerializeField] private UISprite m_bannerSprite = null;
	[SerializeField] private UISprite m_smokeSprite = null;
	[SerializeField] private UISelectable m_selectable = null;

	[Header("Banners")]
	[SerializeField] private GameObject m_claimedBanner = null;
	[SerializeField] private GameObject m_freeBanner = null;
	[SerializeField] private GameObject m_paidBanner = null;

	/// <summary>
	/// Starts at the enum's default value, so a first SetState call with that same value returns
	/// early and leaves every banner hidden.
	/// </summary>
	private ContentFeedData.ContentState m_state;
	private ContentFeedData.ContentType m_ContentType;
	private AddonSet m_addonSet;
	private ContentFeedData m_contentFeedData;

	/// <summary>
	/// Each tween is paired with the target it is moving toward; comparing against the target
	/// rather than the live value avoids restarting a tween that is already heading there.
	/// </summary>
	private GoTween m_alphaTween;
	private float m_targetAlpha;

	private GoTween m_positionTween;
	private float m_targetPosition;

	private GoTween m_smokeTween;
	private float m_targetSmokeAlpha;

	public ContentFeedData.ContentState State { get { return m_state; } }
	public UISelectable Selectable { get { return m_selectable;} }

	public ContentFeedData.ContentType ContentType { get { return m_ContentType; } }
	public AddonSet AddonSet { get { return m_addonSet;} }
	/// <summary>
	/// Generic feed entries have no string library, so their panel labels are set with a null
	/// library.
	/// </summary>
	public StringLibrary StringLibrary { get { return m_addonSet != null ? m_addonSet.StringLibrary : null; } }
	public StringLink Title { get { if(m_addonSet != null) return m_addonSet.Title; return m_contentFeedData.Title; } }
	public StringLink Description { get { if(m_addonSet != null) return m_addonSet.Description; return m_contentFeedData.Description; } }
	public StringLink ShortDescription { get { if(m_addonSet != null) return m_addonSet.ShortDescription; return m_contentFeedData.ShortDescription; } }
	public StringLink ContentsDescription { get { if(m_addonSet != null) return m_addonSet.ContentsDescription; return m_contentFeedData.ContentsDescription; } }
	public int Order { get { if(m_addonSet != null) return m_addonSet.Order; return m_contentFeedData.Order; } }
	public Color BGColour { get { if(m_addonSet != null) return m_addonSet.BackgroundColour; return m_contentFeedData.BackgroundColour; } }
	/// <summary>
	/// Compares asset ids, so a different AddonSet instance for the same asset still matches;
	/// generic entries never match.
	/// </summary>
	public bool MatchesAddon(AddonSet a_addonSet)
	{
		return m_ContentType == ContentFeedData.ContentType.AddonSet && m_addonSet.AssetId == a_addonSet.AssetId;
	}

	public void Init(AddonSet a_addonSet)
	{
		InitialiseStates();
		m_addonSet = a_addonSet;
		m_ContentType = ContentFeedData.ContentType.AddonSet;

		m_bannerSprite.color = a_addonSet.BannerColour;

		// Smoke starts as fully transparent white, with the gradient supplying its colours; hover
		// tweens its alpha up.
		Color endColour = Color.white;
		endColour.a = 0;
		m_smokeSprite.color = endColour;
		m_smokeSprite.applyGradient = true;
		m_smokeSprite.gradientTop = a_addonSet.PrimaryColour;
		m_smokeSprite.gradientBottom = a_addonSet.SecondaryColour;

		UIUtils.SetLabelText(m_titleLabel, a_addonSet.Title, a_addonSet.StringLibrary);
		UIUtils.SetLabelText(m_subheadingLabel, a_addonSet.ShortDescription, a_addonSet.StringLibrary);

		// An unlocked set shows Claimed whatever its type; a locked Auto set matches no case and
		// keeps its earlier state.
		if(a_addonSet.IsUnlocked)
		{
			SetState(ContentFeedData.ContentState.Claimed);
		}
		else
		{
			switch(a_addonSet.AddonSetType)
			{
				case AddonSet.AddonType.Free:
				{
					SetState(ContentFeedData.ContentState.Free);
					break;
				}
				case AddonSet.AddonType.Paid:
				{
					SetState(ContentFeedData.ContentState.Paid);
					break;
				}
			}
		}

		Texture img = AssetBundleManager.Instance.LoadAsset<Texture>(a_addonSet.Image);
		m_texture.mainTexture = img;
		// Passing false, false applies the resting look: alpha 0.5 and offset -50, with the smoke
		// left at alpha 0.
		OnItemHovered(false, false);
	}

	public void Init(ContentFeedData a_contentFeedData)
	{
		InitialiseStates();
		m_contentFeedData = a_contentFeedData;
		m_ContentType = ContentFeedData.ContentType.Generic;

		m_bannerSprite.color = a_contentFeedData.BannerColour;

		Color endColour = Color.white;
		endColour.a = 0;
		m_smokeSprite.color = endColour;
		m_smokeSprite.applyGradient = true;
		m_smokeSprite.gradientTop = a_contentFeedData.PrimaryColour;
		m_smokeSprite.gradientBottom = a_contentFeedData.SecondaryColour;

		UIUtils.SetLabelText(m_titleLabel, a_contentFeedData.Title);
		UIUtils.SetLabelText(m_subheadingLabel, a_contentFeedData.ShortDescription);

		m_texture.mainTexture = a_contentFeedData.Image;
		SetState(a_contentFeedData.State);
		OnItemHovered(false, false);
	}

	/// <summary>
	/// Re-evaluates only paid addon sets, mapping unlocked to Claimed and anything else to Paid;
	/// free sets and generic entries keep their current state.
	/// </summary>
	public void Refresh()
	{
		if(m_addonSet != null && m_addonSet.AddonSetType == AddonSet.AddonType.Paid)
		{
			var newState = (m_addonSet.IsUnlocked ? ContentFeedData.ContentState.Claimed : ContentFeedData.ContentState.Paid);
			SetState(newState);
		}
	}

	void InitialiseStates()
	{
		m_claimedBanner.SetActive(false);
		m_freeBanner.SetActive(false);
		m_paidBanner.SetActive(false);
	}

	/// <summary>
	/// Setting a_update to true redraws the banners even when the state has not changed.
	/// </summary>
	public void SetState(ContentFeedData.ContentState a_state, bool a_update = false)
	{
		if(m_state == a_state && !a_update)
		{
			return;
		}

		m_claimedBanner.SetActive(false);
		m_freeBanner.SetActive(false);
		m_paidBanner.SetActive(false);

		switch(a_state)
		{
			case ContentFeedData.ContentState.Claimed: 
			{
				m_claimedBanner.SetActive(true);
				break;
			}
			case ContentFeedData.ContentState.Free:
			{
				m_freeBanner.SetActive(true);
				break;
			}
			case ContentFeedData.ContentState.Paid:
			{
				m_paidBanner.SetActive(true);
				break;
			}
		}
		m_state = a_state;
	}

	public void ClaimItem()
	{
		if(m_addonSet != null)
		{
			// Activation is attempted only for a locked free set, and the banner changes only when
			// activation reports success.
			if(!m_addonSet.IsUnlocked && m_addonSet.AddonSetType == AddonSet.AddonType.Free && AddonManager.Instance.ActivateFreeAddon(m_addonSet))
			{
				SetState(ContentFeedData.ContentState.Claimed, true);
			}
		}
	}

	/// <summary>
	/// Target values: hovered and selected gives alpha 1, x 0, smoke 1; hovered only gives 1, -25,
	/// 0; selected but not hovered gives 1, 0, 1; neither gives 0.5, -50, 0.
	/// </summary>
	public void OnItemHovered(bool a_isOver, bool a_isSelected)
	{
		UIWidget sprite = GetComponent<UIWidget>();
		float endAlpha = m_targetAlpha;
		float endPosition = m_targetPosition;
		float endSmokeAlpha = m_targetSmokeAlpha;

		if(a_isOver)
		{
			endAlpha = 1;
			endPosition = a_isSelected ? 0 : -25;
			endSmokeAlpha = a_isSelected ? 1 : 0;
		}
		else
		{
			endAlpha = a_isSelected ? 1 : 0.5f;
			endPosition = a_isSelected ? 0 : -50;
			endSmokeAlpha = a_isSelected ? 1 : 0;
		}

		// Each tween restarts only when its target changes, and the old tween is destroyed first
		// so that two tweens never drive the same property.
		if(m_targetPosition != endPosition)
		{
			if(m_positionTween != null)
			{
				m_positionTween.destroy();
			}
			m_positionTween = Go.to(m_offsetPivot, 0.3f, new GoTweenConfig ().localPosition (new Vector2(endPosition, 0), false));
			m_targetPosition = endPosition;
		}

		if(m_targetAlpha != endAlpha)
		{
			if(m_alphaTween != null)
			{
				m_alphaTween.destroy();
			}
			m_alphaTween = Go.to(sprite, 0.1f,new GoTweenConfig ().floatProp ("alpha", endAlpha, false));
			m_targetAlpha = endAlpha;
		}

		if(m_targetSmokeAlpha != endSmokeAlpha)
		{
			if(m_smokeTween != null)
			{
				m_smokeTween.destroy();
			}
			m_smokeTween = Go.to(m_smokeSprite, 0.3f, new GoTweenConfig ().floatProp ("alpha", endSmokeAlpha, false));
			m_targetSmokeAlpha = endSmokeAlpha;
		}
	}

	/// <summary>
	/// The key is the source asset's name plus _seen; AddonContentUI.HasUnseenAddons builds the
	/// same key, so the two must stay in step.
	/// </summary>
	public string GetSeenDataName()
	{
		var databaseName = string.Empty;
		if(m_addonSet != null)
		{
			databaseName = m_addonSet.name;
		}
		else
		{
			databaseName = m_contentFeedData.name;
		}
		databaseName += "_seen";
		return databaseName;
	}

	/// <summary>
	/// Only a stored 1 counts as seen; a missing key reads as the default 0.
	/// </summary>
	public bool IsSeen()
	{
		var profileData = ProfileManager.Instance.ProfileCollection.GlobalKeyData;
		var databaseName = GetSeenDataName();
		return profileData.GetInt(databaseName, 0) == 1;
	}

	public void MarkAsSeen()
	{
		var profileData = ProfileManager.Instance.ProfileCollection.GlobalKeyData;
		var databaseName = GetSeenDataName();
		profileData.SetInt(databaseName, 1);
	}
}
