using UnityEngine;

using Fentera;
using System;

/// <summary>
/// This component represents the sigil entity on the model. It is the anchor point for added sigils.
/// </summary>
public class PlayerSigilSet : MonoBehaviour
{
    [SerializeField]
    private PlayerGender m_gender;

    [SerializeField]
    private SigilSetData[] m_SigilSetData;

    public SigilSetData GetSigilData( int sigilIndex )
    {
        if ( sigilIndex >= 0 && sigilIndex < m_SigilSetData.Length )
        {
            return m_SigilSetData[ sigilIndex ];
        }
        else
        {
            return default(SigilSetData);
        }
    }

    [Serializable]
    public struct SigilSetData
    {
        public ModelAttachData[] ModelData;
    }

    [Serializable]
    public struct ModelAttachData
    {
        public string AttachPoint;
        public Model ModelPrefab;
    }
}
