/*
 * A controls tutorial panel with five button sections. Each section is shown, dimmed or hidden
 * depending on whether the player has that feature and whether its tutorial was already seen. Seen
 * flags live in the profile's KeyData under keys built per input device style. ShouldShow lets
 * callers skip the panel when nothing is new. OnEnable decides each section's look from the flags
 * as they stand, then sets the flags, so the first viewing highlights a section and later viewings
 * dim it.
 */
using System;
using System.Collections.Generic;
using Fentera.Data;
using InControl;
using UnityEngine;

public class UIControllerDialogue : UIDialogue
{
    [Serializable]
    public class ButtonSetup
    {
        [SerializeField] private GameObject[] m_roots = null;
        [SerializeField] private UISprite[] m_buttonSprites = null;
        [SerializeField] private UILabel[] m_buttonLabels = null;
        [SerializeField] private UIWidget[] m_tagWidgets = null;

        /// <summary>
        /// Outcomes for each case: invalid and unseen turns the roots off and sets sprites and
        /// labels to hideAlpha. Valid and unseen gives full alpha, tags included. Valid and seen
        /// dims everything to hideAlpha. Invalid and seen keeps the roots on, dims sprites and
        /// labels, and sets tags to hideAlpha.
        /// </summary>
        public void Show(bool a_isValid, bool a_seen, float a_hideAlpha)
        {
            if (!a_isValid && !a_seen)
            {
                // Tags are left untouched in this branch, because the roots are hidden.
                foreach (GameObject root in m_roots)
                {
                    root.SetActive(false);
                }
                foreach (UISprite buttonSprite in m_buttonSprites)
                {
                    buttonSprite.alpha = a_hideAlpha;
                }
                foreach (UILabel label in m_buttonLabels)
                {
                    label.alpha = a_hideAlpha;
                }
            }
            else
            {
                foreach (GameObject root in m_roots)
                {
                    root.SetActive(true);
                }
                foreach (UISprite buttonSprite in m_buttonSprites)
                {
                    buttonSprite.alpha = (!a_isValid || a_seen) ? a_hideAlpha : 1f;
                }
                foreach (UILabel label in m_buttonLabels)
                {
                    label.alpha = (!a_isValid || a_seen) ? a_hideAlpha : 1f;
                }
                foreach (UIWidget tag in m_tagWidgets)
                {
                    if (a_isValid)
                    {
                        // The tag is fully visible only for a feature that is new to the player.
                        tag.alpha = (!a_seen) ? 1f : a_hideAlpha;
                    }
                    else
                    {
                        // An invalid but seen feature shows the dimmed tag. An invalid, unseen
                        // feature never reaches this line.
                        tag.alpha = (!a_seen) ? 0f : a_hideAlpha;
                    }
                }
            }
        }
    }

    [SerializeField] private ButtonSetup m_base = null;
    [SerializeField] private ButtonSetup m_counter = null;
    [SerializeField] private ButtonSetup m_weaponAbility = null;
    [SerializeField] private ButtonSetup m_artifact = null;
    [SerializeField] private ButtonSetup m_companion = null;
    [SerializeField] private UIGrid[] m_grids = null;

    private readonly string m_controlTutorialKey = "CONTROL_TUTORIAL_SEEN";
    /// <summary>
    /// This is the alpha used for dimmed or hidden parts, and it is passed to every section's Show.
    /// </summary>
    [SerializeField] private float m_hideAlpha = 0.1f;

    /// <summary>
    /// The device style is part of the key, for example CONTROL_TUTORIAL_SEEN_&lt;style&gt;_base,
    /// so each device style has its own seen flags.
    /// </summary>
    private string KeyPrefix { get { return m_controlTutorialKey + "_" + InputManager.ActiveDevice.DeviceStyle + "_"; } }
    private string BaseKey { get { return KeyPrefix + "base"; } }
    public string WeaponAbilityKey { get { return KeyPrefix + "weaponAbility"; } }
    public string ArtifactKey { get { return KeyPrefix + "artifact"; } }
    public string CompanionKey { get { return KeyPrefix + "companion"; } }

    /// <summary>
    /// A flag counts as seen only when the stored int equals 1. A missing key reads as 0.
    /// </summary>
    private bool SeenBase { get { return ProfileManager.Instance.Profile.KeyData.GetInt(BaseKey, 0) == 1; } }
    private bool HasCounter { get { return true; } }
    private bool SeenWeaponAbility { get { return ProfileManager.Instance.Profile.KeyData.GetInt(WeaponAbilityKey, 0) == 1; } }
    private bool HasWeaponAbility
    {
        get
        {
            // This requires the player to have a weapon. It is true when that weapon carries an
            // Ability component.
            return PlayerController.Instance.Inventory.Weapon.GetComponent<Ability>() != null;
        }
    }
    private bool SeenArtifact { get { return ProfileManager.Instance.Profile.KeyData.GetInt(ArtifactKey, 0) == 1; } }
    private bool HasArtifact { get { return PlayerController.Instance.Inventory.Artifact != null; } }
    private bool SeenCompanion { get { return ProfileManager.Instance.Profile.KeyData.GetInt(CompanionKey, 0) == 1; } }
    private bool HasCompanion
    {
        get
        {
            // Outside a combat encounter there are never companions to teach.
            if (CombatEncounter.Instance == null)
            {
                return false;
            }
            List<AISpawner> spawners = CombatEncounter.Instance.FriendlySpawners;
            for (int i = 0; i < spawners.Count; ++i)
            {
                foreach (AISpawner.Template template in spawners[i].Templates)
                {
                    if (template.Ref.GetComponent<CompanionRef>() != null)
                        return true;
                }
            }
            return false;
        }
    }

    public bool ShouldShow
    {
        get
        {
            // The panel is needed if the base controls are unseen, or if any owned feature is
            // unseen.
            return !SeenBase || (HasWeaponAbility && !SeenWeaponAbility) || (HasArtifact && !SeenArtifact) || (HasCompanion && !SeenCompanion);
        }
    }

    private void OnEnable()
    {
        KeyData keyData = ProfileManager.Instance.Profile.KeyData;

        // Base and counter share the base flag. The first time they are valid and unseen and show
        // at full alpha; later they are invalid and seen, and so dimmed.
        m_base.Show(!SeenBase, SeenBase, m_hideAlpha);
        m_counter.Show(!SeenBase, SeenBase, m_hideAlpha);
        if (!SeenBase)
        {
            keyData.SetInt(BaseKey, 1);
        }
        // Each section is shown before its flag is written, so this viewing still treats the
        // feature as new.
        m_weaponAbility.Show(HasWeaponAbility, SeenWeaponAbility, m_hideAlpha);
        if (HasWeaponAbility && !SeenWeaponAbility)
        {
            keyData.SetInt(WeaponAbilityKey, 1);
        }
        m_artifact.Show(HasArtifact, SeenArtifact, m_hideAlpha);
        if (HasArtifact && !SeenArtifact)
        {
            keyData.SetInt(ArtifactKey, 1);
        }
        m_companion.Show(HasCompanion, SeenCompanion, m_hideAlpha);
        if (HasCompanion && !SeenCompanion)
        {
            keyData.SetInt(CompanionKey, 1);
        }

        // Roots may have been toggled above, so the grids are re-laid out.
        foreach (UIGrid elem in m_grids)
        {
            elem.repositionNow = true;
        }
    }
}
