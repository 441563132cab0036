/*
 * Places a labelled icon over a challenge map location's "head" attach node and slides it in and
 * out. Set binds the marker to a location, points both screen anchors at that node, fills the
 * label and calls UpdateState to colour the icon by completion. Show and Hide each cancel the
 * other's tweens and start a GoKit tween on Offset. Update copies Offset to the pivot every frame,
 * while the Transition component plays the matching show or hide.
 */
using UnityEngine;

public class ChallengeMapMarker : MonoBehaviour
{
    [SerializeField] private UILabel m_label = null;
    [SerializeField] private Transition m_transition = null;
    [SerializeField] private UIPanel m_clippingPanel = null;
    [SerializeField] private float m_labelClippingOffset = 0.0f;

    [SerializeField] private UISprite m_iconSprite = null;
    [SerializeField] private UIButtonColor[] m_spriteColours = null;

    [SerializeField] private WorldToScreenAnchor m_anchor = null;
    [SerializeField] private WorldToScreenAnchor m_bottomAnchor = null;
    [SerializeField] private Transform m_pivot = null;
    [SerializeField] private float m_clipDelay = 0.0f;

    /// <summary>
    /// Offset the pivot tweens to when shown; Hide tweens it back to zero.
    /// </summary>
    [SerializeField] private Vector2 m_hoverOffset = Vector2.up;
    [SerializeField] private float m_offsetDuration = 0.3f;
    [SerializeField] private float m_clipDuration = 0.3f;

    private ChallengeMapLocation m_location = null;

    /// <summary>
    /// Written by the tween through the Offset property and read only in Update, so the pivot's own
    /// local position is overwritten every frame.
    /// </summary>
    private Vector2 m_offset = Vector2.zero;

    private GoTween m_showOffsetTween = null;
    private GoTween m_showClippingTween = null;

    private GoTween m_hideOffsetTween = null;
    private GoTween m_hideClippingTween = null;

    public ChallengeMapLocation Location { get { return m_location; } }

    /// <summary>
    /// AnimateOffset's vector2Prop targets this property by its name "Offset", so renaming it stops
    /// the tween from animating.
    /// </summary>
    public Vector2 Offset { get { return m_offset; } set { m_offset = value; } }

    private void Update()
    {
        m_pivot.localPosition = m_offset;
    }

    public void Set(ChallengeMapLocation a_location)
    {
        m_location = a_location;

        Camera cam = UI3D.Instance.UICamera.cachedCamera;
        // Both anchors track the model's "head" attach node in the UI camera's view, so the
        // location must already have an animated prop with that node.
        Transform model = m_location.AnimatedProp.Model.FindAttachNode("head");
        m_anchor.Set(cam, model.gameObject);
        m_bottomAnchor.Set(cam, model.gameObject);

        UIUtils.SetLabelText(m_label, m_location.CardPrefab.Title, m_location.CardPrefab.StringLibrary);

        UpdateState();
    }

    public void UpdateState()
    {
        // A challenge completed at least once gives Hover colouring, otherwise Normal; with no
        // ChallengeManager the marker stays Normal.
        UIButtonColor.State state = UIButtonColor.State.Normal;
        if (ChallengeManager.Instance != null)
        {
            int numCompletion = ChallengeManager.Instance.GetTimesCompleted(m_location.CardPrefab);
            if (numCompletion > 0)
            {
                state = UIButtonColor.State.Hover;
            }
        }

        for (int i = 0; i < m_spriteColours.Length; i++)
        {
            m_spriteColours[i].state = state;
        }

        m_iconSprite.spriteName = m_location.CardPrefab.ChallengePrefab.SpriteName;
    }

    public void Show()
    {
        // The show tween fields are cleared only by Hide, not when the tween ends, so after one
        // Show any further Show does nothing until Hide runs, even though the tween has finished.
        if (m_showOffsetTween != null || m_showClippingTween != null)
            return;

        if (m_hideOffsetTween != null)
        {
            m_hideOffsetTween.destroy();
            m_hideOffsetTween = null;
        }

        if (m_hideClippingTween != null)
        {
            m_hideClippingTween.destroy();
            m_hideClippingTween = null;
        }

        m_transition.SetAutoShow();
        m_showOffsetTween = AnimateOffset(m_hoverOffset);
    }

    public void Hide()
    {
        // Same guard for hiding: repeated target changes that keep this marker hidden start no new
        // tween.
        if (m_hideOffsetTween != null || m_hideClippingTween != null)
            return;

        if (m_showOffsetTween != null)
        {
            m_showOffsetTween.destroy();
            m_showOffsetTween = null;
        }

        if (m_showClippingTween != null)
        {
            m_showClippingTween.destroy();
            m_showClippingTween = null;
        }

        m_hideOffsetTween = AnimateOffset(Vector2.zero);
        m_transition.SetAutoHide(false);
    }

    private GoTween AnimateOffset(Vector2 a_offset)
    {
        GoTweenConfig config = new GoTweenConfig()
            .vector2Prop("Offset", a_offset)
            .setEaseType(GoEaseType.QuadIn);

        GoTween offsetTween = Go.to(this, m_offsetDuration, config);
        // Go drops the finished tween from its own list, but the field keeps pointing at it and
        // still acts as the guard in Show and Hide.
        offsetTween.autoRemoveOnComplete = true;
        return offsetTween;
    }

    private GoTween AnimateClippingPanel(float a_clipZ, int a_panelDepth)
    {
        NGUITools.AdjustDepth(m_pivot.gameObject, a_panelDepth);

        Vector4 clipRegion = m_clippingPanel.baseClipRegion;
        clipRegion.z = a_clipZ;
        GoTweenConfig config = new GoTweenConfig()
            .vector4Prop("baseClipRegion", clipRegion)
            .setEaseType(GoEaseType.QuadIn)
            .setDelay(m_clipDelay);

        GoTween clipTween = Go.to(m_clippingPanel, m_clipDuration, config);
        clipTween.autoRemoveOnComplete = true;
        return clipTween;
    }
}
