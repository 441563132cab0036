/*
 * Holds the active action tree, which Awake sets to the default and Evaluate forwards to. Create
 * reuses a pooled instance from LevelPool when one is available: it reparents it, sets its layers
 * from the parent's layer and activates it. Otherwise it instantiates the prefab under the parent.
 */
using Fentera;
using UnityEngine;

public class BehaviourTree : MonoBehaviour
{
	[SerializeField] private ActionTree m_defaultActionTree;
	private ActionTree m_activeActionTree;

	public ActionTree ActiveActionTree
	{
		get { return m_activeActionTree; }
	}

	private void Awake()
	{
		m_activeActionTree = m_defaultActionTree;
	}

	public static BehaviourTree Create(BehaviourTree a_prefab, Transform a_parent)
	{
		BehaviourTree component = null;
		if (LevelPool.Instance != null)
		{
			component = LevelPool.Instance.Get<BehaviourTree>(a_prefab);
			if (component != null)
			{
				component.SetParent(a_parent);
				component.gameObject.SetLayerRecursively(0, a_parent.gameObject.layer);
				component.gameObject.SetActive(true);
			}
		}

		// Also reached when there is no pool or the pool returns nothing.
		if (component == null)
		{
			component = ObjectUtils.Instantiate(a_prefab, a_parent, true);
		}

		return component;
	}

	public void Evaluate(bool a_stimulus)
	{
		m_activeActionTree.Evaluate(a_stimulus);
	}
}
