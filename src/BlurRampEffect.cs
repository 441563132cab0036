using UnityEngine;

/// <summary>
/// The camera's blur behind menus: how much of the blurred image is blended in, and how far the blur spreads.
/// Nothing is drawn here; the menu tweens set and read the two values.
/// </summary>
public class BlurRampEffect : MonoBehaviour
{
    /// <summary>
    /// Plain backing fields with no clamping, so any value the tweens set is kept exactly.
    /// </summary>
    [SerializeField]
    private float m_blendAmount;

    [SerializeField]
    private float m_blurSpread;

    public float BlendAmount
    {
        get { return m_blendAmount; }
        set { m_blendAmount = value; }
    }

    public float BlurSpread
    {
        get { return m_blurSpread; }
        set { m_blurSpread = value; }
    }
}
