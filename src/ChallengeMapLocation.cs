/*
 * Represents one challenge pin on the map, tying a card prefab to a selectable, an animated prop,
 * a light and a model switcher, and showing or frosting the prop according to whether the card's
 * requirements are met. Hovering sets or clears ChallengeMap.Target, selection is forwarded
 * through OnSelectedEvent, and the map's target broadcast comes back through UpdateTarget to light
 * and highlight the prop. The unlock sequence drives PrepareTokenState, PrepareUnlock, Unlock and
 * OnComplete, and an effect_land animation event is reported through OnUnlockedLanded. Start must
 * run before Init, UpdateTarget or the token methods, since it fetches the model switcher they
 * use.
 */
using Fentera.Data;
using System;
using UnityEngine;

public class ChallengeMapLocation : MonoBehaviour
{
	/// <summary>
	/// Pairs a token state with a light colour; UpdateTarget uses the first binding whose state
	/// matches.
	/// </summary>
	[Serializable]
	public class LightBinding
	{
		public StateType State;
		public Color	 Colour;
	}

	[SerializeField]
	private ChallengeCard m_challengeCardPrefab;
	[SerializeField]
	private ChallengeManager.ChallengeSetNames m_challengeSet;
	[SerializeField]
	private UISelectable m_selectable;
	[SerializeField]
	private AnimatedProp m_animatedProp;
	[SerializeField]
	private Light m_light;
	[SerializeField]
	private LightBinding[] m_lightColours;
	private ChallengeMapLocationModelSwitcher m_modelSwitcher;

	private bool m_isTarget;

	public enum StateType
	{
		Default,
		Silver,
		Gold,
	};

	public delegate void HoverDelegate(ChallengeMapLocation a_mapLocation, bool a_hovered);
	public delegate void LocationDelegate(ChallengeMapLocation a_mapLocation);

	public ChallengeMapLocation.LocationDelegate OnUnlockedLanded;

	/// <summary>
	/// Cached result, refreshed only by Init and Unlock.
	/// </summary>
	private bool m_isUnlocked = false;

	public ChallengeManager.ChallengeSetNames ChallengeSet
	{
		get { return m_challengeSet; }
	}

	public ChallengeCard CardPrefab
	{
		get { return m_challengeCardPrefab; }
	}

	public AnimatedProp AnimatedProp
	{
		get { return m_animatedProp; }
	}

	public UISelectable Selectable
	{
		get { return m_selectable; }
	}

	public LocationDelegate OnSelectedEvent
	{
		get;
		set;
	}

	public HoverDelegate OnHoveredEvent
	{
		get;
		set;
	}

	public bool IsUnlocked
	{
		get { return m_isUnlocked; }
	}

	/// <summary>
	/// A null result from CheckRequirements against the profile's challenge data counts as
	/// unlocked.
	/// </summary>
	private void RefreshUnlockState()
	{
		ChallengeSet challengeSet	= ChallengeManager.Instance.ChallengeSet;
		m_isUnlocked				= Challenge.CheckRequirements(challengeSet, CardPrefab.ChallengePrefab, ProfileManager.Instance.Profile.ChallengeData) == null;
	}

	private void Start()
	{
		m_selectable.SelectAction = OnSelected;
		m_selectable.OnHoverEvent += OnHovered;

		AnimatorEvents events = m_animatedProp.Animator.GetComponent<AnimatorEvents>();
		events.OnAnimationEvent += OnAnimationEvent;

		m_modelSwitcher = m_animatedProp.Model.GetComponent<ChallengeMapLocationModelSwitcher>();
	}

	/// <summary>
	/// Returns the refreshed unlock state; a locked location is frosted and its selectable
	/// disabled.
	/// </summary>
	public bool Init()
	{
		RefreshUnlockState();

		if (IsUnlocked)
		{
			m_modelSwitcher.Set(GetState());
			SetVisible(true);

			return true;
		}
		else
		{
			SetVisible(false);

			return false;
		}
	}

	private void SetVisible(bool a_show)
	{
		m_selectable.enabled = a_show;

		// The prop is activated first so the frost tween can play on it, and OnHideComplete
		// deactivates it once the tween finishes.
		if (!a_show)
		{
			m_animatedProp.gameObject.SetActive(true);

			// Hide (set to frosty)
			ShaderPropertyTween tween = m_animatedProp.Model.GetComponentInChildren<ShaderPropertyTween>();
			tween.LerpToValue(1f, 0.5f, 0f, OnHideComplete);
		}
		else if (a_show)
		{
			m_animatedProp.gameObject.SetActive(a_show);

			// Show (set to default)
			ShaderPropertyTween tween = m_animatedProp.Model.GetComponentInChildren<ShaderPropertyTween>();
			tween.LerpToValue(0f, 0.5f, 0f);
		}
	}

	private void OnHideComplete()
	{
		m_animatedProp.gameObject.SetActive(false);
	}

	/// <summary>
	/// Gold is checked before silver, so a player holding both tokens gets Gold.
	/// </summary>
	private StateType GetState()
	{
		if (m_challengeCardPrefab.PlayerHasGoldToken)
		{
			return StateType.Gold;
		}
		else if (m_challengeCardPrefab.PlayerHasSilverToken)
		{
			return StateType.Silver;
		}

		return StateType.Default;
	}

	private void OnSelected(UISelectable a_selectable)
	{
		if (OnSelectedEvent != null)
		{
			OnSelectedEvent(this);
		}
	}

	private void OnHovered(UISelectable a_selectable, bool a_hovered)
	{
		if (a_hovered)
		{
			ChallengeMap.Instance.Target = CardPrefab;
		}
		else
		{
			ChallengeMap.Instance.Target = null;
		}
	}

	/// <summary>
	/// Visuals change only while the prop is active, but m_isTarget is always updated, so the start
	/// and stop effects fire only on real transitions. If no light binding matches the state, the
	/// light keeps its previous colour.
	/// </summary>
	public void UpdateTarget(bool a_isTarget)
	{
		if (m_animatedProp.gameObject.activeSelf)
		{
			StateType state = GetState();
			for (int i = 0; i < m_lightColours.Length; ++i)
			{
				LightBinding binding = m_lightColours[i];
				if (binding.State == state)
				{
					m_light.color = binding.Colour;
					break;
				}
			}

			m_light.enabled = a_isTarget;
			m_modelSwitcher.SetHighlight(a_isTarget);

			if (!m_isTarget && a_isTarget)
			{
				m_animatedProp.TriggerEffect("idle_selected_start");
			}
			else if (m_isTarget && !a_isTarget)
			{
				m_animatedProp.TriggerEffect("idle_selected_stop");
			}
		}

		m_isTarget = a_isTarget;
	}

	/// <summary>
	/// An empty gold token id shows Default, any other value shows Silver.
	/// </summary>
	public void PrepareTokenState(string a_goldTokenId)
	{
		if (string.IsNullOrEmpty(a_goldTokenId))
		{
			m_modelSwitcher.Set(StateType.Default);
		}
		else
		{
			m_modelSwitcher.Set(StateType.Silver);
		}
	}

	/// <summary>
	/// Only a Silver or Gold state is valid here; Default throws ArgumentOutOfRangeException before
	/// any effect plays.
	/// </summary>
	public void OnComplete()
	{
		string effect = string.Empty;
		StateType curState = GetState();
		switch (curState)
		{
			case StateType.Silver:
				effect = "complete_silver";
				break;
			case StateType.Gold:
				effect = "complete_gold";
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}

		m_animatedProp.TriggerEffect(effect);
		m_modelSwitcher.Set(curState);
	}

	public void PrepareUnlock()
	{
		m_animatedProp.PlayAnimation("QueueUnlock");
	}

	/// <summary>
	/// Refreshes the cached unlock state after starting the unlock effect and animation.
	/// </summary>
	public void Unlock()
	{
		m_animatedProp.TriggerEffect("unlock");
		m_animatedProp.PlayAnimation("Unlock");
		RefreshUnlockState();
	}

	/// <summary>
	/// Only events whose string parameter is effect_land raise OnUnlockedLanded.
	/// </summary>
	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		if (a_animationEvent.stringParameter == "effect_land")
		{
			if (OnUnlockedLanded != null)
			{
				OnUnlockedLanded(this);
			}
		}
	}
}
