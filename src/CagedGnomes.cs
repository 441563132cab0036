/*
 * Spawns one model from a prefab at each named attach node of this object's model, and calls Init
 * on each clone's CagedGnome with the node's position in the list. Gnomes are freed by activating
 * them, either at once or after a delay in a coroutine. TakeGnome returns the last attached model
 * without removing it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CagedGnomes : MonoBehaviour
{
    [SerializeField]
    private Model m_modelPrefab;

    [SerializeField]
    private string[] m_attachNodes;

    private Model[] m_attachedModels;

    public Model[] AttachedModels
    {
        get { return m_attachedModels; }
    }

    private Model Model
    {
        get { return GetComponent<Model>(); }
    }

    // Use this for initialization
    void Awake() 
    {
        Model model = Model;
        List<Model> attachedModels = new List<Model>();
        for (int i = 0; i < m_attachNodes.Length; i++)
        {
            string nodeName = m_attachNodes[i];
            Transform node = model.FindAttachNode(nodeName);
            Model clone = Model.Create(m_modelPrefab, node);
            // Detaching before setting the scale means localScale is applied with no parent, so
            // the clone gets the prefab's scale in world space. Re-parenting afterwards keeps that
            // world scale.
            clone.transform.parent = null;
            clone.transform.localScale = m_modelPrefab.transform.localScale;
            clone.transform.parent = node;
            clone.GetComponent<CagedGnome>().Init(i);
            attachedModels.Add(clone);
        }
        m_attachedModels = attachedModels.ToArray();
    }

    public Model TakeGnome()
    {
        // Last() throws on an empty array, which happens when no attach nodes are set.
        return m_attachedModels.Last();
    }

    public void FreeGnome(Model a_model, float a_delay=0f)
    {
        if (a_delay == 0f)
        {
            a_model.gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine(FreeGnomeDelayed(a_model, a_delay));
        }
    }

    IEnumerator FreeGnomeDelayed(Model a_model, float a_delay)
    {
        yield return new WaitForSeconds(a_delay);
        a_model.gameObject.SetActive(true);
    }
}
