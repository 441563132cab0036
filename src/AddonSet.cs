/*
 * Describes a purchasable or free bundle of addons as an asset component. It holds localized text
 * links, colours, art bundle keys, supported platforms, a store product reference and links to its
 * member addons. IsKnown and IsUnlocked decide whether the set is visible and usable. They weigh
 * play mode, the current platform, the addon type, the profile collection's activated free addons
 * and the platform's content check. Outside play mode both report true. AddonSetLink lets other
 * assets, such as an addon's parent list, reference a set through AssetManager.
 */
using Fentera;
using Fentera.Platform.Models;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AddonSet : MonoBehaviour, IAsset, ISerializationCallbackReceiver, IStringLibraryOwner
{
    /// <summary>
    /// Auto is unlocked whenever the set is on the current platform. Free needs its id in
    /// ActivatedFreeAddons. Paid is always known on a supported platform but unlocked only when the
    /// platform reports the content as available.
    /// </summary>
    public enum AddonType
    {
        Free,
        Paid,
        Auto
    }

    //AssetBase
    [SerializeField]
    private string                      m_id;
    [SerializeField]
    [HideInInspector]
    private string                      m_assetGuid;

    //Content Fields
    [SerializeField]
    private StringLink                          m_title;
    [SerializeField]
    private StringLink                          m_description;
    [SerializeField]
    private StringLink                          m_contentsDescription;
    [SerializeField]
    private StringLink                          m_shortDescription;              // For Saveslots
    [SerializeField]
    private StringLink                          m_postPurchaseFlavourText;
    [SerializeField]
    private StringLink                          m_postPurchaseDescriptionText;
    [SerializeField]
    private Color                               m_primaryColour;
    [SerializeField]
    private Color                               m_secondaryColour;
    [SerializeField]
    private Color                               m_bannerColour;
    /// <summary>
    /// Art is held as string keys tagged with the addonart bundle rather than as direct object
    /// references.
    /// </summary>
    [AssetBundleLink(typeof(Texture), "addonart")]
    [SerializeField]                     
    private string                              m_addonArt;
    [AssetBundleLink(typeof(Texture), "addonart")]
    [SerializeField]
    private string                              m_titleBanner;
    [AssetBundleLink(typeof(AddonFeatureArt), "addonart")]
    [SerializeField]
    private string                              m_addonFeatureArt;
    /// <summary>
    /// Defaults to black when not set in the inspector.
    /// </summary>
    [SerializeField]
    private Color                               m_backgroundColour = Color.black;
    [SerializeField]
    private string                              m_saveSlotIcon;
    [SerializeField]                     
    private List<Game.Platform>                 m_availablePlatforms;
    [SerializeField]
    private AddonType                           m_addonType;
    [SerializeField]
    private bool                                m_displayAutoInContentUI;
    [SerializeField]
    private PlatformAdditionalContent           m_platformAdditionalContent;
    [SerializeField] 
    private List<AddonLink>                     m_addonLinks = new List<AddonLink>();
    [SerializeField] 
    private bool                                m_assetVisible = false;
    [SerializeField] 
    private int                                 m_order = 0;

    #region Fields

    public string Id
    {
        get { return m_id; }
        set { m_id = value; }
    }

    public string DisplayName
    {
        // Strips the nine-character prefix case-insensitively, so "AddonSet_Winter" becomes
        // "Winter"; names without the prefix are returned unchanged.
        get { return name.StartsWith("addonset_", StringComparison.OrdinalIgnoreCase) ? name.Substring(9) : name; }
    }

    public IEnumerable<Addon> Addons
    {
        // Links are resolved on every access; nothing is cached.
        get { return m_addonLinks.Resolve<AddonLink, Addon>(); }
    }

    public List<AddonLink> AddonLinks
    {
        get { return m_addonLinks; }
    }

    public AddonType AddonSetType
    {
        get { return m_addonType; }
    }

    public bool DisplayAutoInContentUI
    {
        get { return m_displayAutoInContentUI; }
    }

    public string Image
    {
        get { return m_addonArt; }
    }

    public string TitleBanner
    {
        get { return m_titleBanner; }
    }

    public string AddonFeatureArt
    {
        get { return m_addonFeatureArt; }
    }

    public StringLink Title { get { return m_title; } }

    public StringLink Description { get { return m_description; } }

    public StringLink ContentsDescription { get { return m_contentsDescription; } }

    public StringLink ShortDescription { get { return m_shortDescription; } }

    public StringLink PostPurchaseFlavourText { get { return m_postPurchaseFlavourText; } }

    public StringLink PostPurchaseDescriptionText { get { return m_postPurchaseDescriptionText; } }

    public Color PrimaryColour { get { return m_primaryColour; } }

    public Color SecondaryColour { get { return m_secondaryColour; } }

    public Color BannerColour { get { return m_bannerColour; } }

    public Color BackgroundColour { get { return m_backgroundColour; } }

    public int Order
    {
        get { return m_order; }
    }

    public string SaveSlotIcon { get { return m_saveSlotIcon; } }

    /// <summary>
    /// True when any platform is listed, whether or not it is the current one.
    /// </summary>
    public bool HasPlatform { get { return m_availablePlatforms.Count > 0; } }

    public PlatformAdditionalContent PlatformContent { get { return m_platformAdditionalContent; } }

    public bool IsAvailableOnPlatform
    {
        get { return m_availablePlatforms.Contains(Game.GetPlatform()); ;}
    }

    public bool IsUnreleased()
    {
        // Only an Editor-only list, or a list of exactly Editor and Standalone, counts as
        // unreleased; for example Editor, Standalone and one other platform gives a count of 3 and
        // returns false.
        if (m_availablePlatforms.Count == 1 && m_availablePlatforms[0] == Game.Platform.Editor)
        {
            return true;
        }
        else if (m_availablePlatforms.Count == 2 && m_availablePlatforms.Contains(Game.Platform.Editor) && m_availablePlatforms.Contains(Game.Platform.Standalone))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Differs from IsUnlocked only for Paid sets, which are known without being owned so they can
    /// be shown for purchase.
    /// </summary>
    public bool IsKnown
    {
        get
        {
            if (Application.isPlaying)
            {
                if (IsAvailableOnPlatform)
                {
                    switch (m_addonType)
                    {
                        case AddonType.Auto:
                            return true;
                        case AddonType.Free:
                            return ProfileManager.Instance.ProfileCollection != null && ProfileManager.Instance.ProfileCollection.ActivatedFreeAddons.Contains(Id);
                        case AddonType.Paid:
                            return true;
                    }
                }
                return false;
            }
            return true;
        }
    }

    public bool IsUnlocked
    {
        get
        {
            if (Application.isPlaying)
            {
                if (IsAvailableOnPlatform)
                {
                    switch (m_addonType)
                    {
                        case AddonType.Auto:
                            return true;
                        case AddonType.Free:
                            return ProfileManager.Instance.ProfileCollection != null && ProfileManager.Instance.ProfileCollection.ActivatedFreeAddons.Contains(Id);
                        case AddonType.Paid:
                            if (Application.isPlaying)
                            {
                                // Ownership of paid content is asked of the current platform; with
                                // no platform the set stays locked.
                                Fentera.Platform.IPlatform platform = Fentera.Platform.PlatformLocator.GetCurrentPlatform();
                                if (platform == null)
                                {
                                    return false;
                                }
                                return platform.IsAdditionalContentAvailable(m_platformAdditionalContent);
                            }
                            return true;
                    }
                }
                return false;
            }
            return true;
        }
    }

    public static IEnumerable<AddonSet> AllAddonSets
    {
        get
        {
            // Reads the asset manager's collection on every access.
            return AssetManager.Instance.AddonSets.Assets;
        }
    }

    #endregion


    #region Interface Addon

    /// <summary>
    /// AssetId and Id read and write the same m_id field.
    /// </summary>
    public string AssetId
    {
        get
        {
            return m_id;
        }
        set
        {
            m_id = value;
        }
    }

    public string AssetGuid
    {
        get
        {
            return m_assetGuid;
        }
    }

    #endregion

    public void NewItem()
    {
        // Unlike Addon, this set's StringLibrary getter only looks the component up, so it returns
        // null unless NewItem has run or the component was added some other way.
        gameObject.AddComponent<LocalStringLibrary>();
    }

    public void OnAfterDeserialize() { }
    public void OnBeforeSerialize() { }

    private LocalStringLibrary m_stringLibrary;
    public StringLibrary StringLibrary
    {
        get
        {
            if(m_stringLibrary == null) m_stringLibrary = GetComponent<LocalStringLibrary>();
            return m_stringLibrary;
        }
    }
}

/// <summary>
/// Link that resolves addon sets through AssetManager.Instance.AddonSets; Addon stores its parent
/// sets with it.
/// </summary>
[Serializable]
public class AddonSetLink : AssetLink<AddonSet>
{
    public AddonSetLink()
    {
    }

    public AddonSetLink(AddonSet a_addonSet)
    {
        Set(a_addonSet);
    }

    public override Type Type
    {
        get { return typeof(AddonSet); }
    }

    public override IAssetQuery<AddonSet> AssetLibrary
    {
        get { return AssetManager.Instance.AddonSets; }
    }
}
