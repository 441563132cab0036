/*
 * Shows one Workshop entry as a title, the first line of its description, and an image loaded from
 * the web. SetState switches between hidden, loading and display. While loading, the item's
 * selectable is disabled and its old image is cleared. Load stores the data, then hides the item
 * when the Id is zero, or displays it and starts the image download.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using Fentera.Platform;



public class UIModFeaturePanelItem : MonoBehaviour
{
	public enum State
	{
		None,
		Hidden,
		Loading,
		Display
	}

	public struct FeatureItemData
	{
		/// <summary>
		/// Builds the Steam Workshop page link from the item Id.
		/// </summary>
		public string URL { get { return "https://steamcommunity.com/sharedfiles/filedetails/?id=" + Id; } }
		public ulong Id;
		public string Title, Description, ImageURL;
	}
	
	[SerializeField] private UILabel m_titleLabel = default(UILabel);
	[SerializeField] private UILabel m_descriptionLabel = default(UILabel);
	[SerializeField] private UITexture m_imageTexture = default(UITexture);

	[SerializeField] private IMenuTween m_loadingContainer;
	[SerializeField] private IMenuTween m_loadedContainer;
	[SerializeField] private IMenuTween m_textureLoadIcon;
	
	private FeatureItemData m_data;

	/// <summary>
	/// Width read in Awake, which sets the longest side when a downloaded image is fitted.
	/// </summary>
	private int m_imageSize;

	public FeatureItemData Data { get { return m_data; } }

	public UISelectable Selectable { get { return GetComponent<UISelectable>(); } }

	private void Awake()
	{
		m_imageSize = m_imageTexture.width;

		SetState(State.Loading);
	}

	/// <summary>
	/// None has no case, so passing it changes nothing.
	/// </summary>
	public void SetState(State a_state)
	{
		switch (a_state)
		{
			case State.Hidden:
			{
				gameObject.SetActive(false);
				break;
			}
			case State.Display:
			{
				gameObject.SetActive(true);

				m_loadedContainer.Show(0);
				m_loadingContainer.Hide();

				Selectable.enabled = true;

				break;
			}
			case State.Loading:
			{
				gameObject.SetActive(true);

				m_imageTexture.mainTexture = null;

				m_loadingContainer.Show(0);
				m_loadedContainer.Hide();

				Selectable.enabled = false;
				break;
			}
		}
	}

	public void Load(FeatureItemData a_data)
	{
		m_data = a_data;
		
		if (a_data.Id != 0)
		{
			// Only the text before the first newline is shown as the description.
			string description = a_data.Description.Split('\n')[0];

			m_titleLabel.text = a_data.Title;
			m_descriptionLabel.text = description;

			StartCoroutine(LoadImage(m_data.ImageURL));

			SetState(State.Display);
		}
		else
		{
			SetState(State.Hidden);
		}
	}

	/// <summary>
	/// Clears the old image and shows a spinner while the download runs. The spinner is hidden
	/// whether the download succeeded, failed or had no URL. Fitting works as in UIMod: with a size
	/// of 100, a 300x600 image becomes 50x100.
	/// </summary>
	private IEnumerator LoadImage(string a_imageURL)
	{
		m_imageTexture.mainTexture = null;

		m_textureLoadIcon.Show(0);

		if (!string.IsNullOrEmpty(a_imageURL))
		{
			using (WWW www = new WWW(a_imageURL))
			{
				yield return www;

				if (string.IsNullOrEmpty(www.error))
				{
					m_imageTexture.mainTexture = www.texture;

					int width = www.texture.width;
					int height = www.texture.height;

					if (width > height)
					{
						float scale = width / (float)m_imageSize;
						m_imageTexture.width = m_imageSize;
						m_imageTexture.height = (int)(height / scale);
					}
					else if (height > width)
					{
						float scale = height / (float)m_imageSize;
						m_imageTexture.width = (int)(width / scale);
						m_imageTexture.height = m_imageSize;
					}
				}
			}
		}

		m_textureLoadIcon.Hide();
	}
}
