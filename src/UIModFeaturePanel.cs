/*
 * Fills a panel with Steam Workshop mods: one featured slot and a row of top items, with extra
 * buttons that open fixed workshop and Nexus pages. The two queries run in a fixed order. First
 * the tagged query fills the featured slot. Only when its results arrive is the untagged query
 * sent, so the top items can skip the mod already shown as featured. Selecting any entry opens its
 * URL in the Steam overlay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Fentera;
using Fentera.Platform;
using Steamworks;
using UnityEngine.UI;



public class UIModFeaturePanel : MonoBehaviour
{
	[SerializeField] private string m_steamFeaturedTag = "featured";

	[Header("Common Items")]
	[Header("Non-Steam Mode")]
	[SerializeField] private GameObject m_nonSteamContainer;
	[Header("Steam Mode")]
	[SerializeField] private GameObject m_steamContainer;
	[SerializeField] private UIModFeaturePanelItem m_featuredItem;
	[SerializeField] private UIModFeaturePanelItem[] m_panelItems;
	[Header("Selectables")]
	[SerializeField] private UISelectable m_visitWorkshopItem;
	[SerializeField] private UISelectable m_visitNexusItem;
	[Header("URLS")]
	[SerializeField] private string m_workshopURL;
	[SerializeField] private string m_nexusURL;

	private UGCQueryHandle_t m_featuredItemHandle;
	private UGCQueryHandle_t m_topItemHandle;

	/// <summary>
	/// Set after the first refresh so that later refreshes do not add the query handlers again.
	/// </summary>
	private bool m_subscribed = false;


	public UISelectableGroup SelectableGroup
	{
		get { return GetComponent<UISelectableGroup>(); }
	}

	/// <summary>
	/// The featured item followed by the panel items, in array order.
	/// </summary>
	private IEnumerable<UIModFeaturePanelItem> FeatureItems
	{
		get
		{
			yield return m_featuredItem;

			for (int i = 0; i < m_panelItems.Length; ++i)
			{
				yield return m_panelItems[i];
			}
		}
	}

	private void Awake()
	{
		this.SelectableGroup.SelectAction = OnItemSelect;
	}

	private void OnItemSelect(UISelectable a_selectable)
	{
		// Feature items are checked first. The fixed link buttons are used only when the
		// selectable is not a feature item.
		var item = GetItemForSelectable(a_selectable);
		if (item != null)
		{
			Visit(item.Data.URL);
		}
		else if (a_selectable == m_visitWorkshopItem)
		{
			Visit(m_workshopURL);
		}
		else if (a_selectable == m_visitNexusItem)
		{
			Visit(m_nexusURL);
		}
	}

	private void Visit(string a_url)
	{
		Debug.Log($"Visiting URL {a_url}");
		SteamManager.m_instance.ShowURLInOverlay(a_url);
	}

	private UIModFeaturePanelItem GetItemForSelectable(UISelectable a_selectable)
	{
		foreach (var item in FeatureItems)
		{
			if (item.Selectable == a_selectable)
			{
				return item;
			}
		}

		return null;
	}

	public void Init()
	{
		RefreshPanel();
	}

	private void RefreshPanel()
	{
		// Both query events are shared by every query, so the handlers tell results apart by
		// comparing handles.
		if (!m_subscribed)
		{
			SteamPlatform.Instance.OnWorkshopQuery += HandleOnWorkshopQuery;
			SteamPlatform.Instance.OnWorkshopQueryFailed += HandleOnWorkshopQueryFailed;
			m_subscribed = true;
		}


		m_featuredItem.SetState(UIModFeaturePanelItem.State.Loading);

		for (int i = 0; i < m_panelItems.Length; ++i)
		{
			m_panelItems[i].SetState(UIModFeaturePanelItem.State.Loading);
		}

		// Requests up to 30 mods with the featured tag. The top-items query waits until this one
		// answers.
		m_featuredItemHandle = SteamPlatform.Instance.RequestTaggedMods(m_steamFeaturedTag, 30);
	}

	private void HandleOnWorkshopQuery(uint a_numResults, UGCQueryHandle_t a_handle)
	{
		if (a_handle == m_featuredItemHandle)
		{
			UpdateFeaturedItem(a_numResults);

			// The empty tag requests untagged results for the top items. It is sent only here,
			// after the featured Id is known.
			m_topItemHandle = SteamPlatform.Instance.RequestTaggedMods(string.Empty, 30);
		}
		else if (a_handle == m_topItemHandle)
		{
			UpdateTopItems(a_numResults);
		}
	}

	private void HandleOnWorkshopQueryFailed(UGCQueryHandle_t a_handle)
	{
		Debug.Log("HandleOnWorkshopQuery Failed: " + a_handle);
	}

 	private void UpdateFeaturedItem(uint a_numResults)
	{
		uint newIndex = ChooseRandomIndex(a_numResults);

		UIModFeaturePanelItem.FeatureItemData data = SteamPlatform.Instance.GetModDisplayData(m_featuredItemHandle, newIndex);

		m_featuredItem.Load(data);
	}

	private void UpdateTopItems(uint a_numResults)
	{
		Debug.Log("Top Items: " + a_numResults);

		int index = 0;
		for (int i = 0; i < m_panelItems.Length; ++i)
		{
			UIModFeaturePanelItem item = m_panelItems[i];

			if (i < a_numResults)
			{
				UIModFeaturePanelItem.FeatureItemData data = SteamPlatform.Instance.GetModDisplayData(m_topItemHandle, (uint)index);

				// Skips over results that match the featured mod. For example, if result 0 is the
				// featured mod, panel item 0 shows result 1 and the next item starts at result 2.
				while(data.Id == m_featuredItem.Data.Id && index < a_numResults)
				{
					++index;
					data = SteamPlatform.Instance.GetModDisplayData(m_topItemHandle, (uint)index);
				}

				// The loop may stop on the last index while that result is still the featured mod;
				// in that case this slot is hidden instead of repeating it.
				if (data.Id != m_featuredItem.Data.Id)
				{
					item.Load(data);
				}
				else
				{
					item.SetState(UIModFeaturePanelItem.State.Hidden);
				}
				
				++index;
			}
			else
			{
				item.SetState(UIModFeaturePanelItem.State.Hidden);
			}
		}
	}

	/// <summary>
	/// Weighted random pick that favours earlier results, where index i has weight n-i out of
	/// n(n+1)/2. For n=3, the weights are 3/6, 2/6 and 1/6. A roll of 0.6 passes 0.5 and stops at
	/// 0.833, so it returns index 1.
	/// </summary>
	private uint ChooseRandomIndex(uint a_numValues)
	{
		float value = UnityEngine.Random.Range(0f, 1f);

		uint sum = a_numValues * (a_numValues + 1) / 2;

		float currentProb = 0f;

		for(int i = 0; i < a_numValues; ++i)
		{
			long n = a_numValues - i;

			float prob = n / (float)sum;
			currentProb += prob;

			if (currentProb > value)
			{
				return (uint)i;
			}
		}

		// Reached only when float rounding keeps the running total at or below the roll.
		return a_numValues - 1;
	}
}
