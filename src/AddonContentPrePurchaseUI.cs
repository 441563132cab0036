/*
 * Runs a purchase splash for one add-on set across three views (pre-purchase, processing and
 * post-purchase), each shown and hidden by its own tween. Open clears the previous views, fills
 * labels and feature art from the set, and picks Pre or Post by whether the set is unlocked. It
 * then pushes the menu and waits for menu transitions to finish before enabling selection.
 * Claiming in Pre opens the store and listens for add-on updates; an update starts a timed poll
 * that moves to Post if the set turns up among new unseen paid add-ons, or returns to Pre on
 * timeout. Close pops the menu and hands off to pending add-ons or the close callback, which
 * DisplayQueue uses to chain opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AddonContentPrePurchaseUI : MonoBehaviour
{
	/// <summary>
	/// ToggleState has no case for Init, so leaving Init hides nothing.
	/// </summary>
	private enum State
	{
		Init,
		Pre,
		Processing,
		Post
	}

	[Header("Menu and Selection")]
	[SerializeField]
	private Menu m_menu = null;

	[SerializeField]
	private UISelectableGroup m_selectableGroup = null;

	[Header("Variables")]
	[SerializeField]
	private float m_spinTime = 0f;

	[SerializeField]
	private float m_pollIncrements = 0f;

	[Header("Containers")]
	[SerializeField]
	private Transform m_featureArtContainer = null;

	[Header("Content")]
	[SerializeField]
	private IMenuTween m_prePurchaseTween = null;

	[SerializeField]
	private IMenuTween m_processingTween = null;

	[SerializeField]
	private IMenuTween m_postPurchaseTween = null;

	[SerializeField]
	private UILabel m_contentHeader = null;

	[SerializeField]
	private UILabel m_contentDescription = null;

	[SerializeField]
	private UILabel m_contentContentsDescription = null;

	[SerializeField]
	private UILabel m_postPurchaseFlavourText = null;

	[SerializeField]
	private UILabel m_postPurchaseContents = null;

	[SerializeField]
	private UILabel m_claimButtonLabel = null;

	[SerializeField]
	private UISelectable m_claimButtonSelectable = null;

	[SerializeField]
	private UISelectable m_backButtonSelectable = null;

	[SerializeField]
	private Transition m_contentsSection = null;

	[SerializeField]
	private UISprite m_panelBG = null;

	[SerializeField]
	private StringLink m_buyText = null;

	[SerializeField]
	private StringLink m_claimedText = null;

	/// <summary>
	/// Assigned directly in Open, replacing any earlier handler, and forwarded to
	/// DisplayPendingNewAddons when more add-ons remain.
	/// </summary>
	public event Action m_onCloseCallback;

	private AddonSet m_displayedAddon = null;

	/// <summary>
	/// Keeps InitSelection from subscribing handlers again on later opens.
	/// </summary>
	private bool m_initalised = false;

	private State m_state = State.Init;

	private List<AddonSet> m_queuedAddonSets = null;

	private int m_currentQueueIndex = 0;

	private event Action m_onQueueCompleteCallback;

	/// <summary>
	/// When set, Close shows pending add-ons instead of calling the close callback itself.
	/// </summary>
	private bool m_checkForMoreOnClose = false;

	private AddonFeatureArt m_featureArt = null;

	/// <summary>
	/// Pairs StartAddonListener with StopAddonListener so registration and subscription happen at
	/// most once at a time.
	/// </summary>
	private bool m_listening = false;

	/// <summary>
	/// Resetting to Init guarantees the next SetState differs from the current state, so the chosen
	/// view's tween always shows.
	/// </summary>
	private void Setup()
	{
		if (m_featureArt != null)
		{
			ObjectUtils.Destroy(m_featureArt.gameObject);
		}
		m_prePurchaseTween.SnapHide();
		m_processingTween.SnapHide();
		m_postPurchaseTween.SnapHide();
		m_state = State.Init;
	}

	public void Open(Action a_callback, AddonSet a_item, bool a_checkForMoreOnClose = false)
	{
		Setup();
		m_checkForMoreOnClose = a_checkForMoreOnClose;
		// Input stays blocked until OpenContentUI unlocks the group after the menu transition.
		UISelection.BlockSelection(m_selectableGroup);
		m_onCloseCallback = a_callback;
		m_displayedAddon = a_item;
		PopulateContent();
		MenuManager.Instance.Push(m_menu);
		StartCoroutine(OpenContentUI());
	}

	private IEnumerator OpenContentUI()
	{
		// m_state was already set to Pre or Post by PopulateContent, so the matching open effect
		// plays.
		if (m_state == State.Pre)
		{
			UIManager.Instance.TriggerEffect("AddonPurchaseSplash_PrePurchaseOpen");
		}
		else if (m_state == State.Post)
		{
			UIManager.Instance.TriggerEffect("AddonPurchaseSplash_PostPurchaseOpen");
		}
		UIManager.Instance.TriggerEffect("AddonPurchaseSplash_Loop_Start");
		while (MenuManager.Instance.IsTransitioning)
		{
			yield return null;
		}
		InitSelection();
		UISelection.UnlockGroup(m_selectableGroup);
		// The group is locked only if focus actually landed on the claim button.
		if (UISelection.TrySetGroup(m_selectableGroup, m_claimButtonSelectable, true))
		{
			UISelection.LockGroup(m_selectableGroup);
		}
	}

	private void PopulateContent()
	{
		m_panelBG.color = m_displayedAddon.BackgroundColour;
		UIUtils.SetLabelText(m_contentHeader, m_displayedAddon.Title, m_displayedAddon.StringLibrary);
		UIUtils.SetLabelText(m_contentDescription, m_displayedAddon.Description, m_displayedAddon.StringLibrary);
		UIUtils.SetLabelText(m_contentContentsDescription, m_displayedAddon.ContentsDescription, m_displayedAddon.StringLibrary);
		UIUtils.SetLabelText(m_postPurchaseFlavourText, m_displayedAddon.PostPurchaseFlavourText, m_displayedAddon.StringLibrary);
		UIUtils.SetLabelText(m_postPurchaseContents, m_displayedAddon.PostPurchaseDescriptionText, m_displayedAddon.StringLibrary);
		if (!string.IsNullOrEmpty(m_displayedAddon.AddonFeatureArt))
		{
			AddonFeatureArt asset = AssetBundleManager.Instance.LoadAsset<AddonFeatureArt>(m_displayedAddon.AddonFeatureArt);
			m_featureArt = ObjectUtils.Instantiate(asset, m_featureArtContainer, true);
			m_featureArt.transform.localPosition = Vector3.zero;
		}
		if (m_displayedAddon.ContentsDescription == null || !m_displayedAddon.ContentsDescription.HasKey)
		{
			m_contentsSection.SetAutoHide(false);
		}
		else
		{
			m_contentsSection.SetAutoShow();
		}
		// Already unlocked sets skip straight to the claimed view.
		if (m_displayedAddon.IsUnlocked)
		{
			SetState(State.Post);
		}
		else
		{
			SetState(State.Pre);
		}
	}

	private void InitSelection()
	{
		if (!m_initalised)
		{
			m_initalised = true;
			m_claimButtonSelectable.OnSelectEvent += OnClaimSelected;
			m_selectableGroup.CancelAction = OnBackSelected;
			m_claimButtonSelectable.OnCancelEvent += OnBackSelected;
			m_backButtonSelectable.OnSelectEvent += OnBackSelected;
			m_backButtonSelectable.OnCancelEvent += OnBackSelected;
			// This component's own cancel also closes; StartAddonListener moves hover onto it
			// while the claim button is disabled.
			base.GetComponent<UISelectable>().OnCancelEvent += OnBackSelected;
			m_selectableGroup.DefaultSelectable = m_claimButtonSelectable;
		}
	}

	/// <summary>
	/// In any state but Pre this closes the splash.
	/// </summary>
	private void OnClaimSelected(UISelectable a_selectable)
	{
		if (m_state == State.Pre)
		{
			SetState(State.Processing);
			// Subscribing before opening the store means an update raised by the store flow
			// reaches this listener.
			StartAddonListener();
			AddonManager.OpenStoreForAddon(m_displayedAddon);
		}
		else
		{
			Close();
		}
	}

	/// <summary>
	/// Unsubscribing first keeps later update events from starting extra polls.
	/// </summary>
	private void AddonManager_OnAddonsUpdated()
	{
		StopAddonListener();
		StartCoroutine(WaitForAddonUpdate());
	}

	private void StartAddonListener()
	{
		if (!m_listening)
		{
			UISelection.TryHover(GetComponent<UISelectable>());
			AddonManager.Instance.RegisterAddonEvents();
			AddonManager.Instance.OnAddonsUpdated += AddonManager_OnAddonsUpdated;
			m_listening = true;
		}
	}

	private void StopAddonListener()
	{
		if (m_listening)
		{
			AddonManager.Instance.DeregisterAddonEvents();
			AddonManager.Instance.OnAddonsUpdated -= AddonManager_OnAddonsUpdated;
			m_listening = false;
		}
	}

	private IEnumerator WaitForAddonUpdate()
	{
		float time = 0f;
		Debug.Log("[ADDON] Polling for new addons...");
		while (time < m_spinTime)
		{
			List<AddonSet> newUnseenPaidAddons = AddonManager.GetNewUnseenPaidAddons(ProfileManager.Instance.ProfileCollection);
			// A result without the displayed set keeps polling, even if other new sets exist.
			if (newUnseenPaidAddons.Count > 0 && newUnseenPaidAddons.Contains(m_displayedAddon))
			{
				Debug.Log("[ADDON] " + newUnseenPaidAddons.Count + " new addons found, exiting");
				DisplayNewAddons(newUnseenPaidAddons);
				yield break;
			}
			yield return new WaitForSeconds(m_pollIncrements);
			time += m_pollIncrements;
			Debug.Log("[ADDON] Polling for new addons...");
		}
		Debug.Log("[ADDON] No new addons found, exiting");
		// On timeout hover returns to the claim button, which entering Pre re-enables.
		UISelection.TryHover(m_claimButtonSelectable);
		SetState(State.Pre);
	}

	private void DisplayNewAddons(List<AddonSet> a_addonList)
	{
		// Any sets left after removing the displayed one mark that more should be shown on close.
		a_addonList.Remove(m_displayedAddon);
		UIManager.Instance.TriggerEffect("AddonPurchaseSplash_Purchased");
		SetState(State.Post);
		if (a_addonList.Count > 0)
		{
			m_checkForMoreOnClose = true;
		}
	}

	private void OnBackSelected(UISelectable a_selectable)
	{
		Close();
	}

	private void Close()
	{
		// Acts only while this menu is current at its priority, so a second close is ignored.
		if (MenuManager.Instance.CurrentMenu(m_menu.Priority) == m_menu)
		{
			StopAddonListener();
			// Ends a running poll so it cannot change state after the menu is gone.
			StopAllCoroutines();
			UIManager.Instance.TriggerEffect("AddonPurchaseSplash_Loop_Stop");
			UISelection.BlockSelection(m_selectableGroup);
			MenuManager.Instance.Pop(m_menu.Priority);
			if (m_checkForMoreOnClose)
			{
				AddonManager.Instance.DisplayPendingNewAddons(m_onCloseCallback);
			}
			else if (m_onCloseCallback != null)
			{
				m_onCloseCallback();
			}
		}
	}

	private void SetState(State a_newState)
	{
		// Hides the old view before showing the new one; setting the same state does nothing.
		if (m_state != a_newState)
		{
			ToggleState(m_state, a_show: false);
			m_state = a_newState;
			ToggleState(m_state, a_show: true);
		}
	}

	private void ToggleState(State a_state, bool a_show)
	{
		IMenuTween menuTween = null;
		switch (a_state)
		{
		case State.Pre:
			menuTween = m_prePurchaseTween;
			if (a_show)
			{
				UIUtils.SetLabelText(m_claimButtonLabel, m_buyText);
				m_contentsSection.SetAutoShow();
			}
			else
			{
				m_contentsSection.SetAutoHide(false);
			}
			// The claim button is enabled only while Pre is shown; Processing disables it while
			// shown and re-enables it on leaving.
			m_claimButtonSelectable.enabled = a_show;
			break;
		case State.Processing:
			menuTween = m_processingTween;
			m_claimButtonSelectable.enabled = !a_show;
			break;
		case State.Post:
			menuTween = m_postPurchaseTween;
			if (a_show)
			{
				UIUtils.SetLabelText(m_claimButtonLabel, m_claimedText);
			}
			m_contentsSection.SetAutoHide(false);
			// Runs both when entering and when leaving Post.
			MarkSplashAsSeen();
			break;
		}
		if (menuTween != null)
		{
			if (a_show)
			{
				menuTween.Show();
			}
			else
			{
				menuTween.Hide();
			}
		}
	}

	private void MarkSplashAsSeen()
	{
		if (m_displayedAddon.AddonSetType == AddonSet.AddonType.Paid)
		{
			AddonManager.MarkPaidAssetAsSeen(m_displayedAddon, ProfileManager.Instance.ProfileCollection);
		}
	}

	/// <summary>
	/// Needs at least one set; opens through the MenuManager's AddonPrePurchase instance with
	/// NextQueueDisplay as its close callback.
	/// </summary>
	public void DisplayQueue(List<AddonSet> a_addonSets, Action a_onCompleteCallback)
	{
		m_onQueueCompleteCallback = a_onCompleteCallback;
		m_queuedAddonSets = a_addonSets;
		m_currentQueueIndex = 0;
		MenuManager.Instance.AddonPrePurchase.Open(NextQueueDisplay, m_queuedAddonSets[m_currentQueueIndex]);
	}

	private void NextQueueDisplay()
	{
		// With three sets, closes after indexes 0 and 1 open the next, and the close after index 2
		// raises the index to 3 and runs the completion callback.
		m_currentQueueIndex++;
		if (m_currentQueueIndex < m_queuedAddonSets.Count)
		{
			MenuManager.Instance.AddonPrePurchase.Open(NextQueueDisplay, m_queuedAddonSets[m_currentQueueIndex]);
		}
		else if (m_onQueueCompleteCallback != null)
		{
			m_onQueueCompleteCallback();
		}
	}
}
