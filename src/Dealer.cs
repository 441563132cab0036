/*
 * Runs a single animated dealer prop. An `Animation` enum maps to animator state names, which can
 * be played directly or awaited from a coroutine. The dealer also holds static twitch toggles for
 * environment materials, disco ball, shades, hats and two one-shot animations. Each setter records
 * the flag and, if a live instance exists, starts a transition coroutine on it; `Awake` replays
 * the recorded flags instantly, so a newly loaded dealer matches them. Each toggle keeps its own
 * coroutine handle, so a later request can stop an earlier one, and all timing uses
 * `Time.realtimeSinceStartup`, so transitions ignore the game's time scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Fentera;
using Action = System.Action;
using Fentera.EnvironmentalStates;

/// <summary>
/// The static twitch flags belong to the type, not to an instance. They keep their values while no
/// dealer exists, and the next instance applies them in `Awake`.
/// </summary>
public class Dealer : AnimatedProp
{
    /// <summary>
    /// Member names double as animator state names, and `(int)value` indexes `AnimationNames`. This
    /// only lines up while the values stay implicit and sequential from zero. For example,
    /// `CardsToTable` is 2, and `Enum.GetNames` puts "CardsToTable" at index 2. Explicit or
    /// duplicate values would break the mapping.
    /// </summary>
    public enum Animation
    {
        Idle,
        Attract,
        CardsToTable,
        CardsDealtOffscreen,
        CardsDealtRow1,
        CardsDealtRow2,
        CardsDealtRow3,
        CardsDealtDeck1,
        CardsDealtDeck2,
        CardsDealtDeck3,
        CardsDealtMap,
        CardsWipe,
        CardsDealtToTorus,
        CardsTorusToDecks,
        CardsTorusToDecksQuick,
        DealWaitForChallengeToken,
        ChallengeTokenToTable,
        CourtCardToCase,
        SelectEncounter,
        RevealCourtCard,
        HighlightChallengeGold,
        UnhighlightChallengeGold,
        HighlightChallengeSilver,
        UnhighlightChallengeSilver,
        DeckChangesStart,
        DeckChangesNext,
        DeckChangesEnd,
        DeckChangesEndToIdle,
        RevealTokens,
        GiveTokens,
        ReclaimChallengeTokens,
        RaiseChallengeTokens,
        LowerChallengeTokens,
        TransferTokens,
        ActivateTokens,
        Intro,
        UpgradeDagger,
        UpgradeGoblet,
        UpgradePentacle,
        UpgradeWand,
        WheelDrawCards,
        WheelToSpread,
        WheelSpread,
        WheelFlick,
        CombatIntro,
        CombatOutro,
        GenderCardSelection,
        GenderCardSelectionComplete,
        DealStart,
        DealTamper,
        DealTamperEnd,
        DealLandCards,
        DealDisplayToken,
        DealEnd,
        EndlessIntro
    }

    /// <summary>
    /// Swaps chosen material slots of one renderer between normal and twitch materials.
    /// `sharedMaterials` hands back a copy of the array, so the edited array must be assigned back
    /// before the renderer sees any change.
    /// </summary>
    [Serializable]
    public class TwitchMaterials
    {
        [SerializeField] Renderer m_renderer;
        [SerializeField] TwitchMaterial[] m_materials;

        public void Apply()
        {
            // This is a copy; editing it alone changes nothing on the renderer until the
            // assignment below.
            Material[] materials = m_renderer.sharedMaterials;

            foreach (var material in m_materials)
            {
                material.Apply(materials);
            }

            m_renderer.sharedMaterials = materials;
        }

        public void Revert()
        {
            Material[] materials = m_renderer.sharedMaterials;

            foreach (var material in m_materials)
            {
                material.Revert(materials);
            }

            m_renderer.sharedMaterials = materials;
        }
    }

    /// <summary>
    /// `m_index` is a slot in the renderer's material array and must lie within its length.
    /// `Revert` writes `m_normal`, whatever the slot held before `Apply`.
    /// </summary>
    [Serializable]
    public class TwitchMaterial
    {
        [SerializeField] int m_index;
        [SerializeField] Material m_normal;
        [SerializeField] Material m_twitch;

        public void Apply(Material[] a_materials)
        {
            a_materials[m_index] = m_twitch;
        }

        public void Revert(Material[] a_materials)
        {
            a_materials[m_index] = m_normal;
        }
    }

    /// <summary>
    /// `Curve` is sampled over normalised time 0..1 across `Duration` seconds. The result is scaled
    /// by `Intensity` to give the camera overlay contribution during the environment switch.
    /// </summary>
    [Serializable]
    public class TwitchOverlay
    {
        public Texture2D Texture;
        public AnimationCurve Curve;
        public float Intensity;
        public float Duration;
    }

    [SerializeField] TwitchMaterials[] m_twitchEnvironmentMaterials;
    [SerializeField] TwitchOverlay m_twitchEnvironmentSwitchOverlay;
    /// <summary>
    /// Fraction of the overlay duration at which the materials swap. For example, with a 2 s
    /// overlay and 0.2, the swap happens 0.4 s in.
    /// </summary>
    [SerializeField, Range(0, 1)] float m_twitchEnvironmentSwitchTime = 0.2f;
    [SerializeField] Transform m_twitchDiscoBallModelOn;
    [SerializeField] Transform m_twitchDiscoBallModelOff;
    /// <summary>
    /// The hidden disco ball model rests this many units above the captured rest position. It moves
    /// there and back during a transition.
    /// </summary>
    [SerializeField] float m_twitchDiscoBallOffHeight = 5;
    [SerializeField] float m_twitchDiscoBallLerpDuration = 2;
    [SerializeField] Transform m_twitchShadesPrefab;
    [SerializeField] string m_twitchShadesAttachNode = "twitch_shades_attach";
    [SerializeField] string m_twitchShadesLerpNode = "twitch_shades_lerp";
    [SerializeField] float m_twitchShadesLerpDuration = 3;
    /// <summary>
    /// Asset bundle names for the hats. They are loaded asynchronously during animated transitions
    /// and synchronously when snapped on in `Awake`.
    /// </summary>
    [SerializeField, AssetBundleLink(typeof(GameObject), "shared_twitch", false)] string m_twitchTophatRef;
    [SerializeField, AssetBundleLink(typeof(GameObject), "shared_twitch", false)] string m_twitchTallHatRef;
    [SerializeField, AssetBundleLink(typeof(GameObject), "shared_twitch", false)] string m_twitchTricornHatRef;
    [SerializeField, AssetBundleLink(typeof(GameObject), "shared_twitch", false)] string m_twitchBycoketHatRef;
    [SerializeField, AssetBundleLink(typeof(GameObject), "shared_twitch", false)] string m_twitchCrownHatRef;
    [SerializeField] string m_twitchHatAttachNode = "twitch_hat_attach";
    [SerializeField] string m_twitchHatLerpNode = "twitch_hat_lerp";
    [SerializeField] float m_twitchHatLerpDuration = 1;
    [SerializeField] string m_twitchFacepalmAnimation = "Twitch_Facepalm";
    [SerializeField] string m_twitchWatchingAnimation = "Twitch_Watching";

    /// <summary>
    /// Registers this object as the instance, then rebuilds every flagged twitch state at once,
    /// without transitions. The disco ball rest position must be read from the off model before
    /// `SnapShowTwitchDiscoBall`, because that call raises the off model by the off height.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_instance = this;

        if (m_twitchEnvironmentOn)
        {
            SnapShowTwitchEnvironment();
        }

        // Every later disco ball transition lerps relative to this captured point.
        m_twitchDiscoBallPosition = m_twitchDiscoBallModelOff.position;
        if (m_twitchDiscoBallOn)
        {
            SnapShowTwitchDiscoBall();
        }

        if (m_twitchShadesOn)
        {
            SnapShowTwitchShades();
        }

        // The hat setters clear every other hat flag, so at most one of these branches runs.
        if (m_twitchTophatOn)
        {
            SnapShowTwitchHat(m_twitchTophatRef);
        }
        if (m_twitchTallHatOn)
        {
            SnapShowTwitchHat(m_twitchTallHatRef);
        }
        if (m_twitchTricornHatOn)
        {
            SnapShowTwitchHat(m_twitchTricornHatRef);
        }
        if (m_twitchBycoketHatOn)
        {
            SnapShowTwitchHat(m_twitchBycoketHatRef);
        }
        if (m_twitchCrownHatOn)
        {
            SnapShowTwitchHat(m_twitchCrownHatRef);
        }

        // A one-shot animation is replayed here only if its flag was set while no dealer existed.
        // `OnDestroy` clears any flag whose animation was still pending.
        if (m_twitchFacepalm)
        {
            ShowTwitchAnimation(m_twitchFacepalmAnimation, () => m_twitchFacepalm = false);
        }
        if (m_twitchWatching)
        {
            ShowTwitchAnimation(m_twitchWatchingAnimation, () => m_twitchWatching = false);
        }
    }

    /// <summary>
    /// Clearing the instance makes the setters only record flags until a new dealer wakes. Running
    /// the pending callback resets its one-shot flag, so the next `Awake` does not replay it.
    /// </summary>
    void OnDestroy()
    {
        m_instance = null;

        if (m_twitchAnimCallback != null)
        {
            m_twitchAnimCallback();
        }
    }

    /// <summary>
    /// Holds the most recently woken dealer.
    /// </summary>
    static Dealer m_instance;
    public static Dealer Instance { get { return m_instance; } }

    /// <summary>
    /// Turns the enum into its state name through `AnimationNames` and hands it to the string
    /// overload.
    /// </summary>
    public AnimatedProp.AnimationMecanimHelper PlayAnimation(Animation a_anim, AnimatorEvents.AnimationEventDelegate a_onAnimationEvent = null)
    {
        string animationName = AnimationNames[(int)a_anim];
        return PlayAnimation(animationName, a_onAnimationEvent);
    }

    /// <summary>
    /// Starts the animation, then yields one frame at a time until the helper reports `Completed`.
    /// Run it with `StartCoroutine` or `yield return` it from another coroutine.
    /// </summary>
    public IEnumerator PlayAnimationAndWait(Animation a_anim, AnimatorEvents.AnimationEventDelegate a_onAnimationEvent = null)
    {
        string animationName = AnimationNames[(int)a_anim];
        AnimationMecanimHelper helper = PlayAnimation(animationName, a_onAnimationEvent);
        while (!helper.Completed)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Lazily filled cache of the enum names, shared by all instances.
    /// </summary>
    static string[] m_animationNames;

    public static string[] AnimationNames
    {
        get
        {
            // Rebuilt if it is null or empty, so the names are computed on first use.
            if (m_animationNames == null || m_animationNames.Length == 0)
            {
                m_animationNames = Enum.GetNames(typeof(Animation));
            }
            return m_animationNames;
        }
    }

    /// <summary>
    /// Assigning the current value does nothing, so repeated assignments never restart a
    /// transition.
    /// </summary>
    private static bool m_twitchEnvironmentOn;
    public static bool TwitchEnvironmentOn
    {
        get { return m_twitchEnvironmentOn; }
        set 
        {
            if (m_twitchEnvironmentOn != value)
            {
                m_twitchEnvironmentOn = value;

                // Unity's object truth test is false both for null and for a destroyed dealer, so
                // then only the flag is stored.
                if (m_instance)
                {
                    if (m_twitchEnvironmentOn)
                    {
                        m_instance.ShowTwitchEnvironment();
                    }
                    else
                    {
                        m_instance.HideTwitchEnvironment();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Non-null only while the overlay transition runs; `DoShowTwitchEnvironment` clears it when it
    /// finishes.
    /// </summary>
    Coroutine m_twitchEnvironmentCoroutine;

    /// <summary>
    /// Reached only on a false-to-true change of the flag. Any earlier run was already stopped by
    /// `HideTwitchEnvironment`.
    /// </summary>
    void ShowTwitchEnvironment()
    {
        m_twitchEnvironmentCoroutine = StartCoroutine(DoShowTwitchEnvironment());
    }

    void HideTwitchEnvironment()
    {
        // The overlay only needs clearing when the transition is cut short, because a finished run
        // clears it itself.
        if (m_twitchEnvironmentCoroutine != null)
        {
            StopCoroutine(m_twitchEnvironmentCoroutine);
            m_twitchEnvironmentCoroutine = null;

            var camera = UI3D.Instance.UICamera.GetComponent<Sapphire.PostProcess.HoFUberPostProcessing>();
            camera.EnableOverlayTexture = false;
            camera.OverlayTexture = null;
        }

        // Reverting runs even if the mid-transition swap had not happened yet, so the normal
        // materials are always restored.
        foreach (var material in m_twitchEnvironmentMaterials)
        {
            material.Revert();
        }

        CaravanEnvironmentStateManager.ResetEnvironmentState();
    }

    /// <summary>
    /// Fades the camera overlay along the curve and swaps the materials once normalised time
    /// reaches the switch fraction. The loop exits while elapsed time is still below the duration,
    /// so time01 never reaches 1 inside it. With a switch time of 1, or a duration of zero or less,
    /// the swap falls through to the block after the loop.
    /// </summary>
    IEnumerator DoShowTwitchEnvironment()
    {
        var camera = UI3D.Instance.UICamera.GetComponent<Sapphire.PostProcess.HoFUberPostProcessing>();

        camera.EnableOverlayTexture = true;
        camera.OverlayTexture = m_twitchEnvironmentSwitchOverlay.Texture;

        var hasSwitched = false;

        var time = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - time < m_twitchEnvironmentSwitchOverlay.Duration)
        {
            var time01 = (Time.realtimeSinceStartup - time) / m_twitchEnvironmentSwitchOverlay.Duration;

            var curveIntesity = m_twitchEnvironmentSwitchOverlay.Curve.Evaluate(time01);

            camera.OverlayTextureContribution = curveIntesity * m_twitchEnvironmentSwitchOverlay.Intensity;

            // `hasSwitched` makes the swap and the pending environment state happen once per
            // transition.
            if (!hasSwitched && time01 >= m_twitchEnvironmentSwitchTime)
            {
                hasSwitched = true;

                SnapShowTwitchEnvironment();

                CaravanEnvironmentStateManager.SetPendingState(EnvironmentStateCaravanType.Twitch);
            }

            yield return null;
        }

        camera.EnableOverlayTexture = false;
        camera.OverlayTexture = null;

        // Fallback swap for when the loop never reached the switch fraction.
        if (!hasSwitched)
        {
            SnapShowTwitchEnvironment();

            CaravanEnvironmentStateManager.SetPendingState(EnvironmentStateCaravanType.Twitch);
        }

        // Clearing the handle tells `HideTwitchEnvironment` that the overlay is already off.
        m_twitchEnvironmentCoroutine = null;
    }

    void SnapShowTwitchEnvironment()
    {
        foreach (var material in m_twitchEnvironmentMaterials)
        {
            material.Apply();
        }
    }

    private static bool m_twitchDiscoBallOn;
    public static bool TwitchDiscoBallOn
    {
        get { return m_twitchDiscoBallOn; }
        set
        {
            if (m_twitchDiscoBallOn != value)
            {
                m_twitchDiscoBallOn = value;

                if (m_instance)
                {
                    if (m_twitchDiscoBallOn)
                    {
                        m_instance.ShowTwitchDiscoBall();
                    }
                    else
                    {
                        m_instance.HideTwitchDiscoBall();
                    }
                }
            }
        }
    }

    Coroutine m_twitchDiscoBallCoroutine;
    /// <summary>
    /// Rest position of the visible ball, captured in `Awake` from the off model.
    /// </summary>
    Vector3 m_twitchDiscoBallPosition;

    void ShowTwitchDiscoBall()
    {
        // If either model is unassigned or destroyed, nothing moves, though the static flag has
        // already changed.
        if (!m_twitchDiscoBallModelOn || !m_twitchDiscoBallModelOff)
        {
            return;
        }

        // Stopping a running transition lets a quick toggle reverse it. The new run restarts from
        // the rest position rather than from mid-flight.
        if (m_twitchDiscoBallCoroutine != null)
        {
            StopCoroutine(m_twitchDiscoBallCoroutine);
            m_twitchDiscoBallCoroutine = null;
        }

        m_twitchDiscoBallCoroutine = StartCoroutine(DoShowTwitchDiscoBall(m_twitchDiscoBallModelOn, m_twitchDiscoBallModelOff));
    }

    void HideTwitchDiscoBall()
    {
        if (!m_twitchDiscoBallModelOn || !m_twitchDiscoBallModelOff)
        {
            return;
        }

        if (m_twitchDiscoBallCoroutine != null)
        {
            StopCoroutine(m_twitchDiscoBallCoroutine);
            m_twitchDiscoBallCoroutine = null;
        }

        // Same routine with the roles swapped: the on model leaves and the off model returns.
        m_twitchDiscoBallCoroutine = StartCoroutine(DoShowTwitchDiscoBall(m_twitchDiscoBallModelOff, m_twitchDiscoBallModelOn));
    }

    /// <summary>
    /// Runs in two phases of `m_twitchDiscoBallLerpDuration` each, so the defaults take 4 s in
    /// total. First the outgoing model rises from rest to the raised point. It is then hidden, and
    /// the incoming model is shown and descends back to rest.
    /// </summary>
    IEnumerator DoShowTwitchDiscoBall(Transform a_modelOn, Transform a_modelOff)
    {
        a_modelOff.gameObject.SetActive(true);
        a_modelOn.gameObject.SetActive(false);

        var posOn = m_twitchDiscoBallPosition;
        var posOff = m_twitchDiscoBallPosition + Vector3.up * m_twitchDiscoBallOffHeight;

        var time = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - time < m_twitchDiscoBallLerpDuration)
        {
            var t = (Time.realtimeSinceStartup - time) / m_twitchDiscoBallLerpDuration;
            a_modelOff.position = Vector3.Lerp(posOn, posOff, t);
            yield return null;
        }

        // The loop stops with t just below 1, so the end position is set exactly here.
        a_modelOff.position = posOff;
        a_modelOff.gameObject.SetActive(false);
        a_modelOn.gameObject.SetActive(true);

        time = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - time < m_twitchDiscoBallLerpDuration)
        {
            var t = (Time.realtimeSinceStartup - time) / m_twitchDiscoBallLerpDuration;
            a_modelOn.position = Vector3.Lerp(posOff, posOn, t);
            yield return null;
        }

        a_modelOn.position = posOn;

        m_twitchDiscoBallCoroutine = null;
    }

    /// <summary>
    /// Produces the same end state as a completed show transition: on model at rest and visible,
    /// off model raised and hidden.
    /// </summary>
    void SnapShowTwitchDiscoBall()
    {
        m_twitchDiscoBallModelOn.position = m_twitchDiscoBallPosition;
        m_twitchDiscoBallModelOn.gameObject.SetActive(true);

        m_twitchDiscoBallModelOff.gameObject.SetActive(false);
        m_twitchDiscoBallModelOff.position = m_twitchDiscoBallPosition + Vector3.up * m_twitchDiscoBallOffHeight;
    }

    private static bool m_twitchShadesOn;
    public static bool TwitchShadesOn
    {
        get { return m_twitchShadesOn; }
        set
        {
            if (m_twitchShadesOn != value)
            {
                m_twitchShadesOn = value;

                if (m_instance)
                {
                    if (m_twitchShadesOn)
                    {
                        m_instance.ShowTwitchShades();
                    }
                    else
                    {
                        m_instance.HideTwitchShades();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The shades instance this dealer owns; `HideTwitchShades` destroys it, even mid-flight.
    /// </summary>
    Transform m_twitchShades;
    Coroutine m_twitchShadesCoroutine;

    void ShowTwitchShades()
    {
        m_twitchShadesCoroutine = StartCoroutine(DoShowTwitchShades());
    }

    void HideTwitchShades()
    {
        if (m_twitchShadesCoroutine != null)
        {
            StopCoroutine(m_twitchShadesCoroutine);
            m_twitchShadesCoroutine = null;
        }

        if (m_twitchShades != null)
        {
            Destroy(m_twitchShades.gameObject);
            m_twitchShades = null;
        }
    }

    /// <summary>
    /// Spawns the shades and moves them in world space from the lerp node to the attach node,
    /// parenting them at the end. Node positions are read each frame, so the path follows the model
    /// if it moves.
    /// </summary>
    IEnumerator DoShowTwitchShades()
    {
        var from = Model.FindAttachNode(m_twitchShadesLerpNode);
        var to = Model.FindAttachNode(m_twitchShadesAttachNode);
        m_twitchShades = Instantiate(m_twitchShadesPrefab);

        var time = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - time < m_twitchShadesLerpDuration)
        {
            var t = (Time.realtimeSinceStartup - time) / m_twitchShadesLerpDuration;
            m_twitchShades.position = Vector3.Lerp(from.position, to.position, t);
            m_twitchShades.rotation = Quaternion.Slerp(from.rotation, to.rotation, t);
            yield return null;
        }

        AttachTwitchShades();

        m_twitchShadesCoroutine = null;
    }

    /// <summary>
    /// Skips the flight and parents straight to the attach node; used from `Awake`.
    /// </summary>
    void SnapShowTwitchShades()
    {
        m_twitchShades = Instantiate(m_twitchShadesPrefab);

        AttachTwitchShades();
    }

    /// <summary>
    /// Zeroing the local transform seats the object exactly on the node. Resetting scale to one
    /// undoes any scale picked up from the new parent.
    /// </summary>
    void AttachTwitchShades()
    {
        var attach = Model.FindAttachNode(m_twitchShadesAttachNode);
        m_twitchShades.parent = attach;
        m_twitchShades.localPosition = Vector3.zero;
        m_twitchShades.localRotation = Quaternion.identity;
        m_twitchShades.localScale = Vector3.one;
    }

    /// <summary>
    /// The five hat setters share one pattern. A change clears the other hat flags directly on the
    /// fields, so their own setters never run. One `HideTwitchHat` call then removes whatever hat
    /// is present. For example, with the tall hat on, setting the crown true leaves only the crown
    /// flag set, destroys the tall hat and loads the crown. Setting a flag false leaves no hat.
    /// </summary>
    private static bool m_twitchTophatOn;
    public static bool TwitchTophatOn
    {
        get { return m_twitchTophatOn; }
        set
        {
            if (m_twitchTophatOn != value)
            {
                m_twitchTophatOn = value;
                m_twitchTallHatOn = false;
                m_twitchTricornHatOn = false;
                m_twitchBycoketHatOn = false;
                m_twitchCrownHatOn = false;

                if (m_instance)
                {
                    m_instance.HideTwitchHat();
                    if (m_twitchTophatOn)
                    {
                        m_instance.ShowTwitchHat(m_instance.m_twitchTophatRef);
                    }
                }
            }
        }
    }

    private static bool m_twitchTallHatOn;
    public static bool TwitchTallHatOn
    {
        get { return m_twitchTallHatOn; }
        set
        {
            if (m_twitchTallHatOn != value)
            {
                m_twitchTophatOn = false;
                m_twitchTallHatOn = value;
                m_twitchTricornHatOn = false;
                m_twitchBycoketHatOn = false;
                m_twitchCrownHatOn = false;

                if (m_instance)
                {
                    m_instance.HideTwitchHat();
                    if (m_twitchTallHatOn)
                    {
                        m_instance.ShowTwitchHat(m_instance.m_twitchTallHatRef);
                    }
                }
            }
        }
    }

    private static bool m_twitchTricornHatOn;
    public static bool TwitchTricornHatOn
    {
        get { return m_twitchTricornHatOn; }
        set
        {
            if (m_twitchTricornHatOn != value)
            {
                m_twitchTophatOn = false;
                m_twitchTallHatOn = false;
                m_twitchTricornHatOn = value;
                m_twitchBycoketHatOn = false;
                m_twitchCrownHatOn = false;

                if (m_instance)
                {
                    m_instance.HideTwitchHat();
                    if (m_twitchTricornHatOn)
                    {
                        m_instance.ShowTwitchHat(m_instance.m_twitchTricornHatRef);
                    }
                }
            }
        }
    }

    private static bool m_twitchBycoketHatOn;
    public static bool TwitchBycoketHatOn
    {
        get { return m_twitchBycoketHatOn; }
        set
        {
            if (m_twitchBycoketHatOn != value)
            {
                m_twitchTophatOn = false;
                m_twitchTallHatOn = false;
                m_twitchTricornHatOn = false;
                m_twitchBycoketHatOn = value;
                m_twitchCrownHatOn = false;

                if (m_instance)
                {
                    m_instance.HideTwitchHat();
                    if (m_twitchBycoketHatOn)
                    {
                        m_instance.ShowTwitchHat(m_instance.m_twitchBycoketHatRef);
                    }
                }
            }
        }
    }

    private static bool m_twitchCrownHatOn;
    public static bool TwitchCrownHatOn
    {
        get { return m_twitchCrownHatOn; }
        set
        {
            if (m_twitchCrownHatOn != value)
            {
                m_twitchTophatOn = false;
                m_twitchTallHatOn = false;
                m_twitchTricornHatOn = false;
                m_twitchBycoketHatOn = false;
                m_twitchCrownHatOn = value;

                if (m_instance)
                {
                    m_instance.HideTwitchHat();
                    if (m_twitchCrownHatOn)
                    {
                        m_instance.ShowTwitchHat(m_instance.m_twitchCrownHatRef);
                    }
                }
            }
        }
    }

    /// <summary>
    /// At most one hat instance exists at a time, because every show is preceded by
    /// `HideTwitchHat`.
    /// </summary>
    Transform m_twitchHat;
    Coroutine m_twitchHatCoroutine;

    void ShowTwitchHat(string a_hatRef)
    {
        m_twitchHatCoroutine = StartCoroutine(DoShowTwitchHat(a_hatRef));
    }

    void HideTwitchHat()
    {
        if (m_twitchHatCoroutine != null)
        {
            StopCoroutine(m_twitchHatCoroutine);
            m_twitchHatCoroutine = null;
        }

        if (m_twitchHat != null)
        {
            Destroy(m_twitchHat.gameObject);
            m_twitchHat = null;
        }
    }

    /// <summary>
    /// Loads the hat asynchronously, then flies it from the lerp node to the attach node like the
    /// shades. A null request ends the routine with no hat while the flag stays set. Hiding during
    /// the load stops the routine before any instance exists.
    /// </summary>
    IEnumerator DoShowTwitchHat(string a_hatRef)
    {
        var request = AssetBundleManager.Instance.LoadAssetAsync<GameObject>(a_hatRef);
        if (request == null)
        {
            yield break;
        }
        // Waits in a nested coroutine until the asset request finishes.
        yield return StartCoroutine(request);
        var prefab = request.GetAsset<GameObject>();

        var from = Model.FindAttachNode(m_twitchHatLerpNode);
        var to = Model.FindAttachNode(m_twitchHatAttachNode);
        m_twitchHat = Instantiate(prefab).transform;

        var time = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - time < m_twitchHatLerpDuration)
        {
            var t = (Time.realtimeSinceStartup - time) / m_twitchHatLerpDuration;
            m_twitchHat.position = Vector3.Lerp(from.position, to.position, t);
            m_twitchHat.rotation = Quaternion.Slerp(from.rotation, to.rotation, t);
            yield return null;
        }

        AttachTwitchHat();

        m_twitchHatCoroutine = null;
    }

    /// <summary>
    /// Synchronous load, so a hat restored in `Awake` exists before the first frame is drawn.
    /// </summary>
    void SnapShowTwitchHat(string a_hatRef)
    {
        var prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(a_hatRef);
        m_twitchHat = Instantiate(prefab.transform);

        AttachTwitchHat();
    }

    /// <summary>
    /// Same seating as the shades: zero local offset and rotation, unit scale under the attach
    /// node.
    /// </summary>
    void AttachTwitchHat()
    {
        var attach = Model.FindAttachNode(m_twitchHatAttachNode);
        m_twitchHat.parent = attach;
        m_twitchHat.localPosition = Vector3.zero;
        m_twitchHat.localRotation = Quaternion.identity;
        m_twitchHat.localScale = Vector3.one;
    }

    /// <summary>
    /// A one-shot trigger. Only a change to true starts anything. The callback resets the field
    /// once the animation has been issued, so setting it true again replays it.
    /// </summary>
    private static bool m_twitchFacepalm;
    public static bool TwitchFacepalm
    {
        get { return m_twitchFacepalm; }
        set
        {
            if (m_twitchFacepalm != value)
            {
                m_twitchFacepalm = value;

                if (m_instance && m_twitchFacepalm)
                {
                    // The callback writes the field directly, bypassing this setter, so clearing
                    // the flag starts nothing.
                    m_instance.ShowTwitchAnimation(m_instance.m_twitchFacepalmAnimation, () => m_twitchFacepalm = false);
                }
            }
        }
    }

    private static bool m_twitchWatching;
    public static bool TwitchWatching
    {
        get
        {
            return m_twitchWatching;
        }
        set
        {
            if (m_twitchWatching != value)
            {
                m_twitchWatching = value;

                if (m_instance && m_twitchWatching)
                {
                    m_instance.ShowTwitchAnimation(m_instance.m_twitchWatchingAnimation, () => m_twitchWatching = false);
                }
            }
        }
    }

    /// <summary>
    /// The one-shot animation waiting to play, and the callback that clears its flag.
    /// </summary>
    Coroutine m_twitchAnimCoroutine;
    Action m_twitchAnimCallback;

    /// <summary>
    /// A new request cancels the pending one and runs its callback first. For example, if facepalm
    /// is still waiting and watching is requested, the facepalm flag is cleared and only watching
    /// plays.
    /// </summary>
    void ShowTwitchAnimation(string a_animation, Action a_callback)
    {
        if (m_twitchAnimCoroutine != null)
        {
            StopCoroutine(m_twitchAnimCoroutine);
            m_twitchAnimCoroutine = null;
        }

        if (m_twitchAnimCallback != null)
        {
            m_twitchAnimCallback();
            m_twitchAnimCallback = null;
        }

        m_twitchAnimCallback = a_callback;
        m_twitchAnimCoroutine = StartCoroutine(DoShowTwitchAnimation(a_animation));
    }

    /// <summary>
    /// Waits each frame until the base reports the "Idle" sub tag, then plays the animation by name
    /// and clears the flag.
    /// </summary>
    IEnumerator DoShowTwitchAnimation(string a_animation)
    {
        while (!IsInSubTag("Idle"))
        {
            yield return null;
        }

        // Not awaited: the flag is reset as soon as the animation is issued, not when it ends.
        PlayAnimation(a_animation);

        if (m_twitchAnimCallback != null)
        {
            m_twitchAnimCallback();
            m_twitchAnimCallback = null;
        }

        m_twitchAnimCoroutine = null;
    }
}
