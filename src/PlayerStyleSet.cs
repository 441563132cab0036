using UnityEngine;

/// <summary>
/// A component which can be found on style set prefabs.
/// </summary>
public class PlayerStyleSet : MonoBehaviour
{
    [SerializeField]
    public bool m_hasColour;

    [SerializeField]
    public Texture2D m_hairBlendMask;

    [Header("Stubble")]

    [SerializeField]
    public Texture2D m_hairStubbleMask;

    [SerializeField, Range( 0, 1 )]
    public float m_hairStubbleAmount;

    [Header("Models")]

    [SerializeField]
    public Model.PrefabAttach[] m_playerStyles;

    public Model.PrefabAttach[] StyleSets
    {
        get { return m_playerStyles; }
    }
}
