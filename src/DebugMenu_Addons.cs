/*
 * Provides debug-menu entries for addons. A toggle allows paid DLC to be activated for testing.
 * Other actions fire a fake DLC update or reset per-addon splash flags. GetAddons lists every
 * loaded addon set with an entry whose action depends on platform availability, addon type and
 * that toggle. Toggling an addon calls AddonManager and then saves the profile.
 */
using Fentera;

public static class DebugMenu_Addons
{
    private const string k_addonCategory = "Addons";

    #region General
    
    [Debug("Debug Purchase", "Allow fake purchasing of Paid DLC")]
    [DebugCategory(k_addonCategory)]
    public static bool AllowPaidActivation { get; set; }

    [Debug("Trigger DLC Update", "Fires a fake 'DLC UPDATED' event")]
    [DebugCategory(k_addonCategory)]
    static void TriggerDLCUpdate()
    {
        AddonManager.Instance.Debug_OnDLCUpdate();
    }

    [Debug("Clear DLC splash seen", "Clears all 'seen' flags for DLC")]
    [DebugCategory(k_addonCategory)]
    static void ClearDLCSeen()
    {
        var addons = AddonManager.GetAvailableAddons(true);

        foreach(var addon in addons)
        {
            if (addon.AddonSetType == AddonSet.AddonType.Paid)
            {
                // The flag is stored in global key data under the addon's AssetId plus "_splash",
                // and writing 0 clears it. Only paid addons are touched.
                ProfileManager.Instance.ProfileCollection.GlobalKeyData.SetInt(addon.AssetId + "_splash", 0);
            }
        }
    }

    #endregion


    #region Addons

    [DynamicDebugMethodSupplier(k_addonCategory)]
    public static System.Collections.Generic.List<DynamicDebugMethod> GetAddons()
    {
        if (ProfileManager.Instance == null || ProfileManager.Instance.Profile == null)
            return null;

        var debugAchievements = new System.Collections.Generic.List<DynamicDebugMethod>();

        var loadedAddons = AssetManager.Instance.AddonSets.Assets;

        foreach (var addon in loadedAddons)
        {
            var typeText = addon.AssetId + "(" + addon.AddonSetType.ToString() + ")";
            var infoText = typeText + " - " + ((addon.IsUnlocked) ? "Unlocked" : "Locked");

            if (addon.IsAvailableOnPlatform)
            {
                // Non-paid addons are always toggleable. Paid ones are toggleable only while
                // AllowPaidActivation is on; otherwise they get an entry with a null action and an
                // unavailable label.
                if (addon.AddonSetType != AddonSet.AddonType.Paid || (addon.AddonSetType == AddonSet.AddonType.Paid && AllowPaidActivation))
                {
                    debugAchievements.Add(new DynamicDebugMethod(() => OnAddonSelected(addon), addon.AssetId, "Toggle Addon : " + infoText));
                }
                else
                {
                    debugAchievements.Add(new DynamicDebugMethod(null, addon.AssetId, " -- UNAVAILABLE TO UNLOCK -- "));
                }

                // add a test menu regardless if it's unlocked or not.
                if (addon.AddonSetType == AddonSet.AddonType.Paid)
                {
                    // Each paid addon that is available on the platform also gets this entry for
                    // the pre-purchase popup, so one addon can produce two entries.
                    debugAchievements.Add(new DynamicDebugMethod(() => OnPaidAddonSelected(addon), addon.AssetId, "Test Addon Popup : " + typeText));
                }
            }
            else
            {
                debugAchievements.Add(new DynamicDebugMethod(null, addon.AssetId, " -- NOT AVAILABLE ON THIS PLATFORM -- "));
            }
        }

        return debugAchievements;
    }

    private static void OnAddonSelected(AddonSet a_addon)
    {
        // The current unlocked state decides between deactivation and activation, and the profile
        // is saved after either branch.
        if (a_addon.IsUnlocked)
        {
            AddonManager.Instance.DeactivateFreeAddon(a_addon);
        }
        else
        {
            AddonManager.Instance.ActivateFreeAddon(a_addon);
        }

        ProfileManager.Instance.SaveAsync(true);
    }

    private static void OnPaidAddonSelected(AddonSet a_set)
    {
        MenuManager.Instance.AddonPrePurchase.Open(null, a_set, false);
    }

    #endregion
}
