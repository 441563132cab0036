using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Marks a pooled instance with its prefab. It returns the instance to that prefab's pool and
/// resets its effects on reuse.
/// </summary>
public class PoolItem : MonoBehaviour
{
	Object m_prefab;
    ParticleSystem[] m_particleSystems;
    Light[] m_lights;
	UIRect[] m_uiRects;

	public Object Prefab
	{
		get { return m_prefab; }
		set { m_prefab = value; }
	}

	bool UIRectsInPool
	{
		set
		{
			if (m_uiRects != null)
			{
				for (int i = 0; i < m_uiRects.Length; i++)
				{
					var uiRect = m_uiRects[i];
					if (uiRect != null)
						uiRect.InPool = value;
				}
			}
		}
	}

	//Cache particle systems to avoid GetComponentsInChildren allocation every time this pooled object is reused
	public void Init()
	{
		var particleSystems = GetComponentsInChildren<ParticleSystem>();
        var lights = GetComponentsInChildren<Light>();
		// Inactive UI rects are included, so all of them get flagged, not just the active ones.
		var uiRects = GetComponentsInChildren<UIRect>(true);

        // Empty results are kept as null so OnReuse can skip the loops.
        m_particleSystems = particleSystems.Length > 0 ? particleSystems : null;
        m_lights = lights.Length > 0 ? lights : null;
		m_uiRects = uiRects.Length > 0 ? uiRects : null;
    }

	public void Free()
	{
		// UI rects are flagged as pooled even when no pool is found.
		UIRectsInPool = true;

		//Have to check if PoolManager is valid as this is called on OnApplicationQuit
		if (PoolManager.Instance && m_prefab)
		{
			Pool pool = PoolManager.Instance[m_prefab];
			if (pool)
			{
				pool.Free(gameObject);
			}
		}
	}

	//Keep this set of code as light as possible as this method gets called to often
	public void OnReuse()
	{
		UIRectsInPool = false;

		//Clear and re-enable particle systems when they are re-used
		if (m_particleSystems != null)
		{
			for (int i = 0; i < m_particleSystems.Length; i++)
			{
				var particleSystem = m_particleSystems[i];
				var emission = particleSystem.emission;
				emission.enabled = true;
				// Stop, Clear and Play restart each effect from the beginning instead of resuming
				// leftover particles.
				if(!particleSystem.isStopped)
				{
					particleSystem.Stop(false);
				}
				particleSystem.Clear(false);
				particleSystem.Play(false);
			}
		}

        //Renable lights when they are re-used
        if (m_lights != null)
        {
            for (int i = 0; i < m_lights.Length; i++)
            {
                var light = m_lights[i];
                light.enabled = true;
            }
        }
    }
}

public class PoolManager : MonoBehaviour, IGlobalSingleton
{
    Dictionary<Object, Pool> m_poolsByPrefab = new Dictionary<Object, Pool>(new ObjectUtils.ObjectRefComparer<Object>());

    static PoolManager m_instance;

    public static PoolManager Instance
    {
        get { return m_instance; }
    }

    public Pool this[Object a_prefab]
    {
        get
        {
            Pool pool;

            // A pool is made the first time a prefab is asked for, and it is parented under this
            // manager.
            if (!m_poolsByPrefab.TryGetValue(a_prefab, out pool))
            {
                //create new
                var gameObject = new GameObject("Pool (" + a_prefab.name + ")");
                pool = gameObject.AddComponent<Pool>();
                pool.Prefab = a_prefab;
                pool.SetParent(transform);
                m_poolsByPrefab.Add(a_prefab, pool);
            }

            return pool;
        }
    }

	void Awake()
	{
		m_instance = this;
		//Listen for when a level is loaded so we can destroy any pools marked with KeepAliveOnSceneChange as false after being loaded
		SceneManager.sceneLoaded += OnSceneLoaded;
        //Register any Pools that were added to the hierachy Pool Manager in the editor!
        foreach (var pool in transform.GetComponentsInChildren<Pool>())
	    {
	        // Pools placed in the hierarchy are registered by their prefab. Two with the same
	        // prefab make Add throw.
	        m_poolsByPrefab.Add(pool.Prefab, pool);
	    }
	}

	void OnDestroy()
	{
		m_instance = null;
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	//When the scene changes, destroy any pools not marked to be KeepAliveOnSceneChange
	void OnSceneLoaded(UnityEngine.SceneManagement.Scene m_scene, LoadSceneMode m_mode)
	{
		Debug.Log("PoolManager.OnLevelWasLoaded before " + m_poolsByPrefab.Count);
		// ToArray takes a copy first, because the loop removes entries from the dictionary it
		// reads.
		foreach (var pool in m_poolsByPrefab.Where(p => !p.Value.KeepAliveOnSceneChange).ToArray())
		{
			m_poolsByPrefab.Remove(pool.Key);
			Object.Destroy(pool.Value.gameObject);
		}
		Debug.Log("PoolManager.OnLevelWasLoaded after " + m_poolsByPrefab.Count);
	}

	bool IGlobalSingleton.HasInstance
	{
		get { return m_instance != null; }
	}
}
