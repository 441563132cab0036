/*
 * A controls tutorial that drives a ControlDiagramManager. Seen flags are keyed by device style in
 * the profile, in the same way as the fixed-layout panel. OnEnable clears the diagram, then hides
 * or highlights each button from its current flags before setting those flags. Awake and OnDestroy
 * pair the subscription to device-class changes, which refreshes the continue button's display.
 */
using System.Collections.Generic;
using Fentera.Data;
using InControl;
using UnityEngine;

public class UIDynamicControllerDialogue : UIDialogue
{
    [SerializeField] private ControlDiagramManager m_controlDiagramManager = null;
    [SerializeField] private InputHintButton m_continueButton = null;

    /// <summary>
    /// This is the same key root as the fixed-layout controller dialogue, so both share the same
    /// seen flags.
    /// </summary>
    private readonly string m_controlTutorialKey = "CONTROL_TUTORIAL_SEEN";

    private string KeyPrefix { get { return m_controlTutorialKey + "_" + InputManager.ActiveDevice.DeviceStyle + "_"; } }
    private string BaseKey { get { return KeyPrefix + "base"; } }
    public string WeaponAbilityKey { get { return KeyPrefix + "weaponAbility"; } }
    public string ArtifactKey { get { return KeyPrefix + "artifact"; } }
    public string CompanionKey { get { return KeyPrefix + "companion"; } }

    private bool SeenBase { get { return ProfileManager.Instance.Profile.KeyData.GetInt(BaseKey, 0) == 1; } }
    private bool HasCounter { get { return true; } }
    private bool SeenWeaponAbility { get { return ProfileManager.Instance.Profile.KeyData.GetInt(WeaponAbilityKey, 0) == 1; } }
    private bool HasWeaponAbility
    {
        get
        {
            // This needs the player to have a weapon, and is true only if the weapon carries an
            // Ability.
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
            // Without a combat encounter there are no friendly spawners to scan, so this returns
            // false.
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
            // This is true when the base controls are unseen, or when any owned feature is still
            // unseen.
            return !SeenBase || (HasWeaponAbility && !SeenWeaponAbility) || (HasArtifact && !SeenArtifact) || (HasCompanion && !SeenCompanion);
        }
    }

    private void Awake()
    {
        Fentera.InputManager.OnInputDeviceClassChanged += OnInputChanged;
    }

    private void OnDestroy()
    {
        // This matches the subscription made in Awake, so a destroyed dialogue is no longer called
        // back.
        Fentera.InputManager.OnInputDeviceClassChanged -= OnInputChanged;
    }

    private void OnEnable()
    {
        KeyData keyData = ProfileManager.Instance.Profile.KeyData;
        // The diagram is cleared first, so only this call's hide and highlight states apply.
        m_controlDiagramManager.Clear();

        // The layout is set before the flag is written, so the first viewing highlights the base
        // controls.
        SetBase();
        if (!SeenBase)
        {
            keyData.SetInt(BaseKey, 1);
        }
        SetAbility(InputButton.Weapon, HasWeaponAbility, SeenWeaponAbility);
        if (HasWeaponAbility && !SeenWeaponAbility)
        {
            keyData.SetInt(WeaponAbilityKey, 1);
        }
        SetAbility(InputButton.Artifact, HasArtifact, SeenArtifact);
        if (HasArtifact && !SeenArtifact)
        {
            keyData.SetInt(ArtifactKey, 1);
        }
        SetAbility(InputButton.Companion, HasCompanion, SeenCompanion);
        if (HasCompanion && !SeenCompanion)
        {
            keyData.SetInt(CompanionKey, 1);
        }
    }

    private void OnInputChanged(InputDeviceClass a_deviceClass)
    {
        m_continueButton.UpdateDisplay(a_deviceClass);
    }

    private void SetBase()
    {
        // The base buttons always pass as valid, so they are never hidden. They are highlighted
        // only until the base flag is set.
        SetAbility(InputButton.Attack, true, SeenBase);
        SetAbility(InputButton.Counter, true, SeenBase);
        SetAbility(InputButton.Dodge, true, SeenBase);
        SetAbility(InputButton.KBMRun, true, SeenBase);
        SetAbility(InputButton.Stun, true, SeenBase);
        SetAbility(InputButton.Prone, true, SeenBase);
    }
    private void SetAbility(InputButton a_button, bool a_isValid, bool a_seen)
    {
        // An unowned, unseen feature is hidden. An owned, unseen one is highlighted. Anything
        // already seen is left as Clear left it.
        if (!a_isValid && !a_seen)
        {
            m_controlDiagramManager.Hide(a_button);
        }
        else if (!a_seen)
        {
            m_controlDiagramManager.Highlight(a_button);
        }
    }
}
