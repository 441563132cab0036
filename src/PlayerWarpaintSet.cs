/*
 * Holds a serialized array of warpaint texture sets, each a mask plus two UI textures, read back
 * by index. GetWarpaint returns a default set with all three textures null for any index outside
 * the array instead of throwing.
 */
using System;
using UnityEngine;

/// <summary>
/// This component represents the warpaint entity on the model.
/// </summary>
public class PlayerWarpaintSet : MonoBehaviour
{
    [SerializeField]
    private WarpaintSetData[] m_warpaintData;

    public WarpaintSetData GetWarpaint( int a_index )
    {
        if ( a_index >= 0 && a_index < m_warpaintData.Length )
        {
            return m_warpaintData[ a_index ];
        }
        return default(WarpaintSetData);
    }
    
    [Serializable]
    public struct WarpaintSetData
    {
        public Texture2D WarpaintMask;
        public Texture2D WarpaintUI;
        public Texture2D WarpaintUIAccent;
    }
}
