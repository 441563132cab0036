using System.Collections;
using Fentera.PostProcess;
using UnityEngine;

// The 3D UI: its camera and fade, the card zoom and choice, the adventure deck builder, the wormhole between
// scenes and the lights and darkening overlays of the card table.
public class UI3D : UI
{
    #region Inspector
    [SerializeField]
    private UICamera m_uiCamera;

    [SerializeField]
    private CameraFade m_uiCameraFade;

    [SerializeField]
    private Camera m_combatCamera;

    [SerializeField]
    private CardZoom m_cardZoom;

    [SerializeField]
    private CardChoice m_cardChoice;

    [SerializeField]
    private AdventureDeckBuilder m_adventureDeckBuilder;

    [SerializeField]
    private MeshWormhole m_wormhole;

    [SerializeField]
    private LightGroup m_defaultLights;

    [SerializeField]
    private LightGroup m_actionLights;

    [SerializeField]
    private Transform m_tokenFocusPivot;

    [SerializeField]
    private Transition m_darken;

    [SerializeField]
    private Transition m_darkenStrip;

    /// <summary>
    /// The same duration is used for fading to black and back.
    /// </summary>
    [SerializeField]
    private float m_fadeToBlackTime = 0.5f;
    #endregion Inspector

    public override UICamera UICamera { get { return m_uiCamera; } }
    public CameraFade UICameraFade { get { return m_uiCameraFade; } }
    public Camera CombatCamera { get { return m_combatCamera; } }
    public CardZoom CardZoom { get { return m_cardZoom; } }
    public CardChoice CardChoice { get { return m_cardChoice; } }
    public AdventureDeckBuilder AdventureDeckBuilder { get { return m_adventureDeckBuilder; } }
    public MeshWormhole Wormhole { get { return m_wormhole; } }
    public LightGroup DefaultLights { get { return m_defaultLights; } }
    public LightGroup ActionLights { get { return m_actionLights; } }
    public Transform TokenFocusPivot { get { return m_tokenFocusPivot; } }

    private static UI3D m_instance;

    /// <summary>
    /// Unlike UI2D there is no edit-mode fallback, so this is null until Awake runs.
    /// </summary>
    public static UI3D Instance { get { return m_instance; } }

    protected override void Awake()
    {
        base.Awake();

        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    // Darkens the 3D UI behind a zoomed card
    public void Darken(bool a_darken)
    {
        SetShown(m_darken, a_darken);
    }

    // Darkens the strip behind a row of displayed cards
    public void DarkenStrip(bool a_darken)
    {
        SetShown(m_darkenStrip, a_darken);
    }

    // Fades the UI camera to black (or back from it); returns the time the fade takes
    public float FadeToBlack(bool a_toBlack = true)
    {
        if (a_toBlack)
        {
            m_uiCameraFade.FadeToColor(Color.black, m_fadeToBlackTime);
        }
        else
        {
            m_uiCameraFade.FadeOut(m_fadeToBlackTime);
        }
        // Returns the duration in both directions (0.5 by default) so a caller can wait that long.
        return m_fadeToBlackTime;
    }

    // Fades the given camera to the colour, over the time
    public IEnumerator FadeCamera(CameraFade a_cameraFade, Color a_color, float a_time)
    {
        a_cameraFade.FadeToColor(a_color, a_time);
        // IsFading is checked before the first yield. If it is not already true after FadeToColor,
        // the coroutine ends without waiting a frame.
        while (a_cameraFade.IsFading)
        {
            yield return null;
        }
    }

    // Fades the given camera back from its fade colour, over the time
    public IEnumerator ResetCameraFade(CameraFade a_cameraFade, float a_time)
    {
        a_cameraFade.FadeOut(a_time);
        while (a_cameraFade.IsFading)
        {
            yield return null;
        }
    }

    // Fades from the current camera into the wormhole (which hides itself once woken and after each passage)
    public IEnumerator BeginWormholeTransition(MeshWormhole.Direction a_direction, CameraFade a_currentCameraFade)
    {
        // Activated before the transition starts so the wormhole is visible while it runs.
        m_wormhole.gameObject.SetActive(true);
        yield return m_wormhole.TransitionUp(a_direction, a_currentCameraFade);
    }

    // Brings the cards into the wormhole
    public IEnumerator FadeMeshWormholeIn()
    {
        yield return m_wormhole.StartTransitionIn();
    }

    // Leaves the wormhole for the scene of the given camera
    public IEnumerator FadeMeshWormholeOut(CameraFade a_targetSceneCameraFade)
    {
        yield return m_wormhole.StartTransitionOut(a_targetSceneCameraFade);
    }

    /// <summary>
    /// The transition is shown when a_show is true and hidden when it is false.
    /// </summary>
    private static void SetShown(Transition a_transition, bool a_show)
    {
        if (a_show)
        {
            a_transition.SetAutoShow();
        }
        else
        {
            a_transition.SetAutoHide();
        }
    }
}
