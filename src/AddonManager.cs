/*
 * Coordinates addon sets with the loaded profile and the platform store as a scene singleton.
 * Static helpers query sets (available, by addon type, unseen paid) and open the store page for a
 * set. Instance methods push unlocked addons into the current profile and toggle free-addon
 * activation in the profile collection. They also relay platform content and focus events as
 * OnAddonsUpdated. Platform subscription is reference-counted: RegisterAddonEvents and
 * DeregisterAddonEvents must be called in matching pairs. The first registration subscribes and
 * the count returning to zero unsubscribes.
 */
using Fentera;
using Action = System.Action;
using Fentera.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class AddonManager : MonoBehaviour, IGlobalSingleton
{
    /// <summary>
    /// Number of outstanding registrations; subscription happens only when it reaches exactly one
    /// and removal only when it reaches exactly zero.
    /// </summary>
    private int m_registrationCount = 0;
    private static AddonManager m_instance = null;
    /// <summary>
    /// Clearing the static reference makes Instance return null once this object is destroyed;
    /// Awake assigns it, so the most recently awakened manager wins.
    /// </summary>
    void OnDestroy()
    {
        m_instance = null;
    }

    void Awake()
    {
        m_instance = this;
    }

    public static AddonManager Instance
    {
        get { return m_instance; }
    }

    bool IGlobalSingleton.HasInstance
    {
        get
        {
            return m_instance != null;
        }
    }

    #region Addon Utilities

    /// <summary>
    /// Does nothing when there is no current platform or the set has no PlatformContent.
    /// </summary>
    public static void OpenStoreForAddon(AddonSet a_addonSet)
    {
        Fentera.Platform.IPlatform platform = Fentera.Platform.PlatformLocator.GetCurrentPlatform();
        if (platform != null && a_addonSet.PlatformContent != null)
        {
            platform.OpenStoreToProduct(a_addonSet.PlatformContent);
        }
    }

    /// <summary>
    /// A set qualifies when it is Paid, currently unlocked, and its global key (AssetId followed by
    /// "_splash") reads 0; a missing key defaults to 0. A null collection yields an empty list.
    /// </summary>
    public static List<AddonSet> GetNewUnseenPaidAddons(ProfileCollectionData a_profileCollectionData)
    {
        List<AddonSet> newAddonSets = new List<AddonSet>();
        if (a_profileCollectionData != null)
        {
            IEnumerable<AddonSet> totalAddons = AddonSet.AllAddonSets;
            foreach (AddonSet addonSet in totalAddons)
            {
                if (addonSet.AddonSetType == AddonSet.AddonType.Paid && addonSet.IsUnlocked && a_profileCollectionData.GlobalKeyData.GetInt(addonSet.AssetId + "_splash", 0) == 0)
                {
                    newAddonSets.Add(addonSet);
                }
            }
        }
        return newAddonSets;
    }

    public static void MarkPaidAssetAsSeen(AddonSet a_addonSet, ProfileCollectionData a_profileCollectionData)
    {
        if (a_profileCollectionData != null)
        {
            // Writing 1 to the same key removes this set from later GetNewUnseenPaidAddons
            // results.
            a_profileCollectionData.GlobalKeyData.SetInt(a_addonSet.AssetId + "_splash", 1);
        }
    }

    /// <summary>
    /// Lazy iterator, so lock state is evaluated while enumerating. With a_ignoreLock true, any set
    /// on the current platform is returned. A set not on the platform still falls through to the
    /// IsUnlocked or IsKnown check rather than being skipped.
    /// </summary>
    public static IEnumerable<AddonSet> GetAvailableAddons(bool a_ignoreLock)
    {
        IEnumerable<AddonSet> addonSets = AddonSet.AllAddonSets;
        foreach (AddonSet set in addonSets)
        {
            if (a_ignoreLock && set.IsAvailableOnPlatform)
            {
                yield return set;
            }
            else if (set.IsUnlocked || set.IsKnown)
            {
                yield return set;
            }
        }
    }

    /// <summary>
    /// No de-duplication: an addon linked from two returned sets is yielded twice.
    /// </summary>
    public static IEnumerable<T> GetAvailableAddonsOfType<T>(bool a_ignoreLock) where T : Addon
    {
        IEnumerable<AddonSet> totalAddons = GetAvailableAddons(a_ignoreLock);
        foreach (AddonSet addonSet in totalAddons)
        {
            foreach (Addon addon in addonSet.Addons)
            {
                if (addon is T)
                {
                    yield return (T)addon;
                }
            }
        }
    }

    /// <summary>
    /// Will check all of the unlocked addon sets for addons that are not in the profile.
    /// It will add each of the unlocked addons to the profile
    /// </summary>
    public bool ApplyNewAddons()
    {
        // Result is true only if at least one AddToProfile call reported success.
        bool newAddonAdded = false;
        if (ProfileManager.Instance.IsProfileLoaded)
        {
            // Get profile
            ProfileData profile = ProfileManager.Instance.Profile;
            IEnumerable<AddonSet> addonSets = AssetManager.Instance.AddonSets.Assets;
            foreach (AddonSet addonSet in addonSets)
            {
                if (addonSet.IsUnlocked)
                {
                    Debug.Log("[ADDON] " + addonSet.AssetId + " Available");
                    foreach (Addon addon in addonSet.Addons)
                    {
                        if (!addon.HasBeenAdded(profile))
                        {
                            Debug.Log("[ADDON] Adding " + addon.AssetId + " to current profile");
                            // When AddToProfile returns false, HasBeenAdded stays false, so the
                            // same addon is tried again on the next call.
                            if (addon.AddToProfile(profile))
                            {
                                newAddonAdded = true;
                            }
                        }
                        else
                        {
                            Debug.Log("[ADDON] " + addon.AssetId + " already exists in profile");
                        }
                    }
                }
            }
        }
        else
        {
            Debug.Log("[ADDON] Unable to process addons, No profile loaded");
        }
        return newAddonAdded;
    }

    /// <summary>
    /// Will activate the addon set if it is not already activated
    /// </summary>
    public bool ActivateFreeAddon(AddonSet a_set)
    {
        // Returns true only when the id was newly added; a missing manager or collection, or an id
        // already present, gives false.
        if(ProfileManager.Instance != null && ProfileManager.Instance.ProfileCollection != null && !ProfileManager.Instance.ProfileCollection.ActivatedFreeAddons.Contains(a_set.Id))
        {
            Debug.Log("[ADDON] Activating Free Addon " + a_set.Id);
            ProfileManager.Instance.ProfileCollection.ActivatedFreeAddons.Add(a_set.Id);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Will deactivate the addon set
    /// </summary>
    public bool DeactivateFreeAddon(AddonSet a_set)
    {
        if (ProfileManager.Instance != null && ProfileManager.Instance.ProfileCollection != null)
        {
            // The log line is written even when the id was not present; the return value of Remove
            // reports whether it was.
            Debug.Log("[ADDON] Deactivating Free Addon " + a_set.Id);
            return ProfileManager.Instance.ProfileCollection.ActivatedFreeAddons.Remove(a_set.Id);
        }
        return false;
    }
    #endregion
    #region Listeners
    public void RegisterAddonEvents()
    {
        m_registrationCount++;
        if (m_registrationCount == 1)
        {
            Fentera.Platform.IPlatform platform = Fentera.Platform.PlatformLocator.GetCurrentPlatform();
            if (platform != null)
            {
                platform.OnAdditionalContentUpdated += Platform_OnAdditionalContentUpdated;
                platform.OnApplicationFocusChanged += Platform_OnApplicationFocusChanged;
            }
        }
    }

    public void DeregisterAddonEvents()
    {
        m_registrationCount--;
        if(m_registrationCount == 0)
        { 
            Fentera.Platform.IPlatform platform = Fentera.Platform.PlatformLocator.GetCurrentPlatform();
            if (platform != null)
            {
                platform.OnAdditionalContentUpdated -= Platform_OnAdditionalContentUpdated;
                platform.OnApplicationFocusChanged -= Platform_OnApplicationFocusChanged;
            }
        }
    }

    /// <summary>
    /// Raises OnAddonsUpdated as if the platform had reported a content change.
    /// </summary>
    public void Debug_OnDLCUpdate()
    {
        Platform_OnAdditionalContentUpdated();
    }

    /// <summary>
    /// Regaining focus is treated as a possible content change; losing focus is ignored.
    /// </summary>
    void Platform_OnApplicationFocusChanged(bool a_focus)
    {
        if(a_focus)
        {
            Platform_OnAdditionalContentUpdated();
        }
    }

    private void Platform_OnAdditionalContentUpdated()
    {
        // Checked because the event is null while nobody is subscribed.
        if (OnAddonsUpdated != null) OnAddonsUpdated();  
    }

    public event Action OnAddonsUpdated;
    /// <summary>
    /// Returns true when the pre-purchase queue was shown and a_onClose was passed to it. When
    /// there is nothing new, a_onClose is not invoked here, so the caller must continue itself on
    /// false.
    /// </summary>
    public bool DisplayPendingNewAddons(Action a_onClose)
    {
        var newPaidAddons = GetNewUnseenPaidAddons(ProfileManager.Instance.ProfileCollection);
        if(newPaidAddons.Count > 0)
        {
            UnityEngine.Debug.LogFormat("[ADDONMANAGER] {0} new paid DLC items", newPaidAddons.Count);
            MenuManager.Instance.AddonPrePurchase.DisplayQueue(newPaidAddons, a_onClose);
            return true;
        }
        return false;
    }

    #endregion
}
