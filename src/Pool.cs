using System.Collections.Generic;
using UnityEngine;

// this allows low-level object pooling for common particles or other prefabs
// that might be triggered really often so we're not doing alloc every time
public class Pool : MonoBehaviour
{
    // object being pooled
    [SerializeField]
    private Object m_prefab;    
    public Object Prefab
    {
        get { return m_prefab; }
        set { m_prefab = value; }
    }

    /// <summary>
    /// Assigned in Awake; the Get overloads use it as the default parent.
    /// </summary>
    Transform m_transform;
    private Transform PrefabTransform
    {
        get
        {
            // ReferenceEquals skips Unity's overloaded null check, so this is a plain reference
            // test and the transform is fetched only once.
            if (ReferenceEquals(m_prefabTransform, null))
            {
                GameObject go = m_prefab as GameObject;
                // The prefab must be a GameObject or a Component; anything else makes the cast
                // null and .gameObject throws.
                if (ReferenceEquals(go, null)) go = (m_prefab as Component).gameObject;

                m_prefabTransform = go.transform;
            }
            return m_prefabTransform;
        }
    }

    Transform m_prefabTransform;

    // list of free pooled objects waiting to be reused
    // this could have been a list instead of a stack, but doing it
    // this way also gives us a way to control size by setting it
    // to destroy on scene change (if lower) or discarding old objects (if higher)
    private Stack<GameObject> m_freeList = new Stack<GameObject>();

    // never destroy this pool on scene change
    private bool m_keepAliveOnSceneChange;
    public bool KeepAliveOnSceneChange
    {
        get { return m_keepAliveOnSceneChange; }
        set { m_keepAliveOnSceneChange = value; }
    }

    bool m_canPoolSet = false;
    bool m_canPool = false;
    void Awake()
    {
        // store our transform to avoid calling Component method frequently often
        m_transform = transform;
    }
    /// <summary>
    /// With the pool as parent, the reuse path sets world position and rotation directly, so this
    /// places the object at the origin.
    /// </summary>
    public Object Get ()
    {        
        return Get(m_transform, Vector3.zero, Quaternion.identity);
    }

    public Object Get ( Vector3 a_position, Quaternion a_rotation )
    {
        return Get(m_transform, a_position, a_rotation);
    }
    public Object Get ( Transform a_parent )
    {
        if ( a_parent == null )
        {
            return Get(m_transform, Vector3.zero, Quaternion.identity);
        }
        else
        {
            // With any other parent, the prefab's local position, rotation and scale are copied,
            // so the object sits at the parent plus the prefab's local offset.
            return Get(a_parent, a_parent.position, a_parent.rotation);
        }
    }

    /// <summary>
    /// Prewarms one free instance and returns it, or returns null when the prefab cannot be pooled.
    /// The first call instantiates a probe to decide that.
    /// </summary>
    public Object CreateInPool ()
    {
        Object newObj = null;
        GameObject newGO = null;

        // check if we've assigned this value yet for the prefab we're pooling
        if (!m_canPoolSet)
        {
            newObj = Instantiate(m_prefab, Vector3.zero, Quaternion.identity, m_transform);

            newGO = newObj as GameObject;
            if (newGO == null)
            {
                newGO = (newObj as Component).gameObject;
            }

            // check for components that cannot be cleaned up properly - so we don't pool it
            m_canPool = newGO.GetComponentInChildren<TrailRenderer>() == null &&
                        newGO.GetComponent<CameraShake>() == null;

            // set this now so we don't do this crap if an error happens
            m_canPoolSet = true;
        }

        if (m_canPool)
        {
            // otherwise, let's create one and go for it
            if (newGO == null)
            {
                newObj = Instantiate(m_prefab, Vector3.zero, Quaternion.identity, m_transform);

                newGO = newObj as GameObject;
                if (newGO == null)
                {
                    newGO = (newObj as Component).gameObject;
                }
            }

            // add a pool item marker and initialize it
            PoolItem poolItem = newGO.AddComponent<PoolItem>();
            // PoolItem.Prefab decides which object type Get returns when this instance is reused.
            poolItem.Prefab = m_prefab;
            poolItem.Init();

            // disable it because it's become free
            poolItem.gameObject.SetActive(false);

            // if we're not active already
            if (newGO.transform.parent != transform)
            {
                // set to us
                ObjectUtils.SetParent(poolItem, transform);
            }

            // push it onto the stack
            m_freeList.Push(newGO);

            return newObj;
        }

        return null;
    }

    Object Get ( Transform a_parent, Vector3 a_position, Quaternion a_rotation )
    {
        // When the free list is empty, every call instantiates a new object. The stack only grows
        // through Free and CreateInPool.
        bool notInPool = ( m_freeList.Count == 0 );
        
        // if there are no free instances what we need - just create one
        if ( notInPool )
        {
            // make game object
            Object newObj = Instantiate(m_prefab, a_position, a_rotation, a_parent);
            // get new component
            GameObject newGO = newObj as GameObject;
            if(newGO == null)
            {
                newGO = (newObj as Component).gameObject;
            }

            // by default, objects will need to be childed to their parent, unless they share the
            // same one, in which case we already place them appropriately
            if(a_parent != m_transform || a_parent == null)
            {
                Transform prefab = PrefabTransform;

                // copy raw transform values
                newGO.transform.localPosition = prefab.localPosition;
                newGO.transform.localRotation = prefab.localRotation;
                newGO.transform.localScale = prefab.localScale;
            }

            // check if we've assigned this value yet for the prefab we're pooling
            if (!m_canPoolSet)
            {
                // check for components that cannot be cleaned up properly - so we don't pool it
                m_canPool = newGO.GetComponentInChildren<TrailRenderer>() == null &&
                            newGO.GetComponent<CameraShake>() == null;

                // set this now so we don't do this crap if an error happens
                m_canPoolSet = true;
            }

            // Only instances with a PoolItem can go through Free, which needs that component.
            if (m_canPool)
            {
                // add pool marker
                PoolItem poolItem = newGO.AddComponent<PoolItem>();
                poolItem.Prefab = m_prefab;
                poolItem.Init();
            }

            return newObj;
        }
        // pop off an unused instance
        else
        {
            GameObject objectFromPool = m_freeList.Pop();
            Transform transformFromPool = objectFromPool.transform;

            if(!ReferenceEquals(transformFromPool.parent, a_parent))
            {
                // Setting parent keeps the world position, but the branches below overwrite it
                // either way.
                transformFromPool.parent = a_parent;
            }

            // by default, objects will need to be childed to their parent, unless they share the
            // same one, in which case we already place them appropriately
            if (a_parent != m_transform || a_parent == null)
            {
                Transform prefab = PrefabTransform;

                // copy raw transform values
                transformFromPool.localPosition = prefab.localPosition;
                transformFromPool.localRotation = prefab.localRotation;
                transformFromPool.localScale = prefab.localScale;
            }
            // otherwise we are being child to ourselves and must take on direct transform values
            else
            {
                // if we've been scaled down, we want to make sure we scale back up
                transformFromPool.localScale = Vector3.one;

                // set position and rotation directly - no point in calling three transform methods
                transformFromPool.SetPositionAndRotation(a_position, a_rotation);
            }

            // turn it on so it shows up, and trigger behaviours to reset because
            // the OnEnable method will not get called if it was always on
            objectFromPool.gameObject.SetActive(true);

            // make sure we reset any properties
            PoolItem poolItem = transformFromPool.GetComponent<PoolItem>();
            // OnReuse runs after reactivation, so it sees the object active.
            poolItem.OnReuse();

            // find out what type of component it is
            GameObject goPrefab = poolItem.Prefab as GameObject;
            Object newObj = null;
            if(!ReferenceEquals(goPrefab, null))
            {
                newObj = transformFromPool.gameObject;
            }
            else
            {
                newObj = transformFromPool.GetComponent(poolItem.Prefab.GetType());
            }

            return newObj;
        }
    }

    // add an object back onto the pool's internal stack also disables the object
    // so that it's not visible when in the pool
    public void Free ( Object a_obj )
    {
        // The object must carry a PoolItem. Freeing the same object twice pushes it twice, so two
        // later Gets would hand out one instance.
        GameObject go = a_obj as GameObject;
        if ( go == null )
        {
            go = (a_obj as Component).gameObject;
        }

        PoolItem poolItem = go.GetComponent<PoolItem>();

        poolItem.gameObject.SetActive(false);

        // if we're not active already
        if(go.transform.parent != transform)
        {
            // set to us
            ObjectUtils.SetParent(poolItem, transform);
        }

        // push it onto the stack of free items
        m_freeList.Push(go);
    }
}
