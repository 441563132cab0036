/*
 * Challenge map section for customisation that shows a single customisation nav tab instead of a
 * list of challenges. Its button is always created because NumChallenges is fixed at 1, and
 * visibility follows CanCustomiseOnMap. New content means the player holds more customisation
 * cards than the count saved in KeyData. DisplaySection waits one frame in a coroutine before
 * adding and hovering the tab, and HideSection returns the tab to its original parent and stops
 * that coroutine if it is still pending.
 */
using System;
using System.Collections;
using Fentera;
using Action = System.Action;
using Fentera.Data;
using UnityEngine;

public class UIChallengeMapSection_Customisation : UIChallengeMapSection
{
	[SerializeField] private UICustomisationNavTab m_customisationNavTab = null;

	private UIChallengeNav m_challengeNav = null;
	private Transform m_customisationTabTransform = null;

	/// <summary>
	/// Fixed at 1 so UIChallengeMapMenu's InitSections, which skips sections with none, always
	/// creates this button.
	/// </summary>
	public override int NumChallenges { get { return 1; } }

	private Coroutine m_displayCoroutine = null;

	private void Awake()
	{
		// Remembered so HideSection can put the tab back under the parent it had here.
		m_customisationTabTransform = m_customisationNavTab.transform.parent;
	}

	public override bool HasNewContent()
	{
		// A missing manager, profile, player or card set counts as no new content.
		if (((ProfileManager.Instance != null) && (ProfileManager.Instance.Profile != null)) &&
			((Player.Instance != null) && (Player.Instance.CustomisationCardSet != null)))
		{
			KeyData keyData = ProfileManager.Instance.Profile.KeyData;
			int numberOfCardsSeen = keyData.GetInt(UICustomisation.NUM_CUSTOMISATION_CARDS);
			int numberOfCards = Player.Instance.CustomisationCardSet.Cards.Count;

			return (numberOfCards > numberOfCardsSeen);
		}

		return false;
	}

	public override bool IsVisible()
	{
		return ChallengeManager.Instance.CanCustomiseOnMap();
	}

	public override void DisplaySection(UIChallengeNav a_challengeNav, Action a_refreshMapCallback)
	{
		// Unlike the base, this never calls MarkAsSeen; its new-content state comes from the
		// customisation card count instead.
		m_displayCoroutine = StartCoroutine(OnDisplaySection(a_challengeNav, a_refreshMapCallback));
	}

	private IEnumerator OnDisplaySection(UIChallengeNav a_challengeNav, Action a_refreshMapCallback)
	{
		// Waits one frame before touching the nav; UIChallengeMapMenu clears the nav tabs just
		// before calling DisplaySection.
		yield return null;

		m_customisationNavTab.gameObject.SetActive(true);
		a_challengeNav.AddCustomTab(m_customisationNavTab);

		m_customisationNavTab.Set();
		m_customisationNavTab.OnSelectEvent = OnSelectCustomisationTab;
		m_customisationNavTab.OnHoverEvent = OnHoverCustomisationTab;
		m_customisationNavTab.transform.localPosition = Vector3.zero;
		m_challengeNav = a_challengeNav;

		IMenuTween tween = m_customisationNavTab.GetComponent<IMenuTween>();
		tween.Show(0.0f);

		// Only controller input gets the tab hovered automatically.
		bool tryHover = (InputManager.ActiveDeviceClass == InControl.InputDeviceClass.Controller);

		((Behaviour)m_challengeNav.SelectableGroup).enabled = true;
		UISelection.TrySetGroup(a_challengeNav.SelectableGroup, tryHover);

		if (tryHover)
		{
			UISelection.TryHover(m_customisationNavTab.Selectable);
		}

		ChallengeManager.Instance.SetChallengeSet(SetName);

		if (a_refreshMapCallback != null)
		{
			a_refreshMapCallback();
		}

		m_displayCoroutine = null;
	}

	public override void HideSection()
	{
		m_customisationNavTab.transform.SetParent(m_customisationTabTransform, false);

		if (m_displayCoroutine != null)
		{
			// Stops a display still waiting out its frame, so a quick switch to another section
			// does not add this tab afterwards.
			StopCoroutine(m_displayCoroutine);
		}
	}

	private void OnHoverCustomisationTab(UINavTab a_tab, bool a_hover)
	{
		if (a_hover)
		{
			UIChallengeNavDisplay.Data data = new UIChallengeNavDisplay.Data()
			{
				TitleData = new UIChallengeNavDisplay.TextData() { Reader = m_customisationNavTab.Title, StringLib = UIManager.StringLibrary },
				SpriteName = m_customisationNavTab.Icon.spriteName,
			};

			// Hovering fills the nav's default display with the tab's title and icon; leaving
			// clears it.
			m_challengeNav.SetDisplay(m_challengeNav.DefaultDisplay, data);
		}
		else
		{
			m_challengeNav.SetDisplay(null, null);
		}
	}

	private void OnSelectCustomisationTab(UINavTab a_tab)
	{
		ChallengeMap.Instance.LoadCustomisation();
	}
}
