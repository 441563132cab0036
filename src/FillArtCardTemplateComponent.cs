using UnityEngine;

/// <summary>
/// Card template component for filling the card art texture.
/// </summary>
/// <remarks>
/// Extends ArtCardTemplateComponent since it manipulates art drawcalls.
/// </remarks>
public class FillArtCardTemplateComponent : ArtCardTemplateComponent
{
    // The speed of the fill transition when fill is changed
    [SerializeField]
    private float m_fillSpeed = 0.03f;

    private float m_tweenFill;
    /// <summary>
    /// -1 means no tween is pending. Any value of 0 or more is a target that the fill moves towards
    /// each frame.
    /// </summary>
    private float m_targetFill = -1;

    private CardTemplateFillArtConfig m_fillConfig;
    private MultiColourCardTemplateFillArtConfig m_multiColourFillConfig;

    private int m_previousDrawCallId;
    private bool m_fillConfigApplied;
    private bool m_isMultiColoured;

    public FillArtCardTemplateComponent() : base()
    {

    }

    /// <summary>
    /// Initialise the art component and subscribe to card events
    /// </summary>
    public override void SetCard(Card a_card)
    {
        base.SetCard(a_card);
        // This is reset so Update applies the new card's fill config once its draw call has a
        // dynamic material.
        m_fillConfigApplied = false;

        a_card.OnUpdateArtFill += UpdateFill;

        m_fillConfig = a_card.GetComponent<CardTemplateFillArtConfig>();

        m_multiColourFillConfig = m_fillConfig as MultiColourCardTemplateFillArtConfig;

        if (m_multiColourFillConfig != null)
        {
            m_isMultiColoured = true;
        }
    }

    /// <summary>
    /// Free component and remove any event handlers
    /// </summary>
    /// <param name="a_card">The card to free the component from</param>
    protected override void OnFree(Card a_card)
    {
        base.OnFree(a_card);

        a_card.OnUpdateArtFill -= UpdateFill;
    }

    /// <summary>
    /// Apply the custom template configuration to the card when ready and update the fill value towards its target.
    /// </summary>
    private void Update()
    {
        // The config needs a draw call with a dynamic material, which may appear frames after
        // SetCard, so this is retried each frame until it succeeds.
        if (!m_fillConfigApplied && m_fillConfig != null && Texture.drawCall != null && Texture.drawCall.dynamicMaterial != null)
        {
            m_fillConfig.Apply(Texture);
            m_fillConfigApplied = true;
        }
        if (m_isMultiColoured && m_multiColourFillConfig != null && m_multiColourFillConfig.IsLerping(Texture))
        {
            m_multiColourFillConfig.ApplyColour(Texture);
        }

        // A new draw call instance id means a different material is in use, so the config and the
        // current fill are written to it again.
        if (Texture.drawCall != null && Texture.drawCall.dynamicMaterial != null && m_previousDrawCallId != Texture.drawCall.GetInstanceID())
        {
            // Apply to the new draw call instead
            if (m_fillConfig != null)
            {
                m_fillConfig.Apply(Texture);
            }

            // This happens only when no tween is running. Targeting the current fill makes
            // AnimateFill write it once and then record the new draw call id.
            if (m_targetFill == -1)
            {
                // If we are not currently tween, we want to update the fill instance
                m_targetFill = m_tweenFill;
            }
        }

        if (m_targetFill >= 0)
        {
            AnimateFill();
        }
    }

    /// <summary>
    /// Updates the target fill value.
    /// </summary>
    /// <param name="value">The new target fill value.</param>
    private void UpdateFill(float value)
    {
        m_targetFill = value;
    }

    /// <summary>
    /// Smoothly transitions the fill value towards the target fill value.
    /// Updates the dynamic material's fill property and persists the fill
    /// per drawcall even when the tween is complete.
    /// </summary>
    private void AnimateFill()
    {
        if (Texture.drawCall != null && Texture.drawCall.dynamicMaterial != null)
        {
            // The fill moves at most m_fillSpeed per frame, so at 0.03 going from 0 to 1 takes 34
            // frames.
            m_tweenFill = Mathf.MoveTowards(m_tweenFill, m_targetFill, m_fillSpeed);

            Texture.drawCall.dynamicMaterial.SetFloat("_Fill", m_tweenFill);
            // MoveTowards lands exactly on the target, so this equality ends the tween. Recording
            // the id stops Update from retriggering on the same draw call.
            if (m_tweenFill == m_targetFill)
            {
                m_previousDrawCallId = Texture.drawCall.GetInstanceID();
                m_targetFill = -1;
            }
        }
    }
}
