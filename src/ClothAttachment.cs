/*
 * Attaches an instance of a cloth prefab to a named bone under a given model. The instance
 * collides with that model's capsule colliders that are on the "Cloth" layer. The instance is
 * destroyed along with this component. InitDelayed does the same work after a three-second wait.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class ClothAttachment : MonoBehaviour
{
    [SerializeField]
    private Cloth m_clothPrefab;
    [SerializeField]
    private string m_attachTo;

    private Cloth m_clothInstance;

    void OnDestroy()
    {
        if (m_clothInstance)
        {
            Destroy(m_clothInstance.gameObject);
        }
    }
    
    public void Init(Transform parentModel)
    {
        Transform attachTo = ObjectUtils.FindChild(parentModel, m_attachTo);
        if (attachTo != null)
        {
            m_clothInstance = ObjectUtils.Instantiate(m_clothPrefab, attachTo, true);
            int clothLayer = LayerMask.NameToLayer("Cloth");
            // Only capsules whose GameObject is on the "Cloth" layer are assigned. If no layer has
            // that name, NameToLayer returns -1 and no collider matches.
            m_clothInstance.capsuleColliders =
                parentModel.GetComponentsInChildren<CapsuleCollider>().Where((c) => c.gameObject.layer == clothLayer).ToArray();            
        }
        else
        {
            // When the bone is missing, m_clothInstance stays null, so OnDestroy has nothing to
            // destroy.
            Debug.LogWarning("Cannot attach cloth (" + name + ") - unknown bone " + m_attachTo, this);
        }
    }

    IEnumerator InitDelayed(Transform parentModel)
    {
        yield return new WaitForSeconds(3);

        Transform attachTo = ObjectUtils.FindChild(parentModel, m_attachTo);
        if (attachTo != null)
        {
            m_clothInstance = ObjectUtils.Instantiate(m_clothPrefab, attachTo, true);
            int clothLayer = LayerMask.NameToLayer("Cloth");
            m_clothInstance.capsuleColliders =
                parentModel.GetComponentsInChildren<CapsuleCollider>().Where((c) => c.gameObject.layer == clothLayer).ToArray();            
        }
        else
        {
            Debug.LogWarning("Cannot attach cloth (" + name + ") - unknown bone " + m_attachTo, this);
        }
    }
}
