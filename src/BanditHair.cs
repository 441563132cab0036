/*
 * Activates one random look at start: either a single object from m_all, or one object from m_hair
 * together with one from m_face.
 */
using UnityEngine;

public class BanditHair : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_all;

    [SerializeField]
    private GameObject[] m_hair;

    [SerializeField]
    private GameObject[] m_face;

    // Use this for initialization
    void Start ()
    {
        // The roll ranges over m_all.Length plus the larger of the other two counts. With 3, 2 and
        // 4 entries the range is 0–6, and indexes 3–6 choose the hair-and-face combination.
        int index = Random.Range(0, m_all.Length + Mathf.Max(m_hair.Length, m_face.Length));

        if (index < m_all.Length)
        {
            GameObject go = m_all[index];
            if (go != null)
            {
                go.SetActive(true);
            }
        }
        else
        {
            GameObject goHair = m_hair[Random.Range(0, m_hair.Length)];
            if (goHair != null)
            {
                goHair.SetActive(true);
            }
            GameObject goFace = m_face[Random.Range(0, m_face.Length)];
            if (goFace != null)
            {
                goFace.SetActive(true);
            }
        }
    }
}
