/*
 * Shows a card's art, and an optional border, on the UITexture pair configured for the card's
 * rarity, falling back to the Common entry. SetCard picks the config and prefers the Brimstone art
 * when that rarity has it. It then starts a coroutine that loads the texture from an asset bundle
 * and puts it on a new material copied from the worn template material. The art reference and
 * material are kept, so OnEnable can restart a load that hasn't finished, as Unity stops
 * coroutines when the object is deactivated. SetConfig and OnFree hide the widgets of the config
 * they leave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ArtCardTemplateComponent : CardTemplateComponent
{
	[Serializable]
	public class Config
	{
		public CardRarity Rarity;
		public UITexture Texture;
		public UITexture Border;
	}

	[SerializeField]
	private List<Config> m_configs = new List<Config>();

	private Config m_config;

	private Material m_textureMaterial;

	private Material m_borderMaterial;

	private string m_cardArtRef;

	private Material m_cardArtMaterial;

	private Coroutine m_loadCoroutine;

	private bool m_artHasLoaded;

	protected UITexture Texture
	{
		get
		{
			return m_config.Texture;
		}
	}

	public Material TextureMaterial
	{
		get
		{
			return m_textureMaterial;
		}
	}

	public Material BorderMaterial
	{
		get
		{
			return m_borderMaterial;
		}
	}

	/// <summary>
	/// Selects the Common config before any SetCard, so m_config and the materials used by SetCard
	/// are already set.
	/// </summary>
	private void Awake()
	{
		SetConfig(CardRarity.Common);
	}

	private void OnEnable()
	{
		if (!m_artHasLoaded && !string.IsNullOrEmpty(m_cardArtRef))
		{
			LoadArt(m_cardArtRef, m_cardArtMaterial);
		}
	}

	public override void SetCard(Card a_card)
	{
		SetConfig(a_card.Rarity);
		// The instance id's hash seeds the wear, so the same card instance always gets the same
		// wear on its art and border.
		int hashCode = a_card.CardData.InstanceId.GetHashCode();
		string a_cardArtAssetRef = a_card.CardArt;
		if (m_config.Rarity == CardRarity.Brimstone && !string.IsNullOrEmpty(a_card.BrimstoneCardArt))
		{
			a_cardArtAssetRef = a_card.BrimstoneCardArt;
		}
		LoadArt(a_cardArtAssetRef, a_card.Appearance.AddWear(a_card.Rarity, TextureMaterial, hashCode));
		if (m_config.Border != null)
		{
			// With no border texture for this card, the border widget is hidden rather than left
			// showing a previous card's border.
			Texture borderTexture = CardManager.Instance.Borders.GetBorderTexture(a_card);
			if (borderTexture != null)
			{
				SetBorder(borderTexture, a_card.Appearance.AddWear(a_card.Rarity, BorderMaterial, hashCode));
			}
			else
			{
				m_config.Border.enabled = false;
			}
		}
	}

	protected override void OnFree(Card a_card)
	{
		base.OnFree(a_card);
		m_cardArtRef = null;
		if (m_config != null)
		{
			m_config.Texture.enabled = false;
			if (m_config.Border != null)
			{
				m_config.Border.enabled = false;
			}
		}
	}

	private void SetConfig(CardRarity a_rarity)
	{
		if (m_config != null)
		{
			m_config.Texture.enabled = false;
			if (m_config.Border != null)
			{
				m_config.Border.enabled = false;
			}
		}
		// The first entry with a matching rarity wins; later duplicates are never used.
		m_config = m_configs.FirstOrDefault((Config c) => c.Rarity == a_rarity);
		if (m_config == null)
		{
			m_config = m_configs.FirstOrDefault((Config c) => c.Rarity == CardRarity.Common);
		}
		m_textureMaterial = m_config.Texture.material;
		if (m_config.Border != null)
		{
			m_borderMaterial = m_config.Border.material;
		}
	}

	/// <summary>
	/// Starts the same bundle load LoadArtRoutine performs without applying it, letting callers
	/// warm the asset ahead of SetCard.
	/// </summary>
	public static AssetBundleLoadAssetOperation PreloadArt(string a_cardArtAssetRef)
	{
		return AssetBundleManager.Instance.LoadAssetAsync<Texture>(a_cardArtAssetRef);
	}

	public void LoadArt(string a_cardArtAssetRef, Material a_material)
	{
		// Stops an earlier load, so an older request can't finish later and overwrite newer art.
		if (m_loadCoroutine != null)
		{
			StopCoroutine(m_loadCoroutine);
			m_loadCoroutine = null;
		}
		m_cardArtRef = a_cardArtAssetRef;
		m_cardArtMaterial = a_material;
		m_loadCoroutine = StartCoroutine(LoadArtRoutine());
	}

	private IEnumerator LoadArtRoutine()
	{
		m_artHasLoaded = false;
		// The art stays hidden until the load completes; an empty reference or a null request
		// leaves it hidden and m_artHasLoaded false.
		m_config.Texture.enabled = false;
		if (string.IsNullOrEmpty(m_cardArtRef))
		{
			yield break;
		}
		AssetBundleLoadAssetOperation request = AssetBundleManager.Instance.LoadAssetAsync<Texture>(m_cardArtRef);
		if (request == null)
		{
			yield break;
		}
		while (request.MoveNext())
		{
			yield return request.Current;
		}
		Texture texture = request.GetAsset<Texture>();
		// Each load gets a new material copied from the passed one, so setting _MainTex doesn't
		// change the template material shared through TextureMaterial.
		Material mat = new Material(m_cardArtMaterial);
		mat.SetTexture("_MainTex", texture);
		m_config.Texture.material = mat;
		m_config.Texture.enabled = true;
		m_artHasLoaded = true;
	}

	private void SetBorder(Texture m_texture, Material m_material)
	{
		m_config.Border.material = m_material;
		m_config.Border.mainTexture = m_texture;
		m_config.Border.enabled = true;
	}
}
