/*
 * Holds an actor's attach points, renderer groups, accessories, prefab attachments and effect
 * instances, and sets them up on a model instance. Create takes an instance from LevelPool when it
 * has one, otherwise instantiates the prefab, and then always calls Init; CreateFromPool and
 * CreateInPool go through PoolManager instead. Init rolls a seed and wraps the animator in an
 * AnimatorProxy that ModelAnimator advances in LateUpdate. It then picks one object per accessory,
 * lets UpdateAccessories toggle them and run each ModelAttachment, instantiates prefab attachments
 * under attach nodes, remaps skinned and cloth attachments onto the owner's model, and disables a
 * child PuppetMaster. Name lookups scan their arrays linearly, and the first match wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Object holding visuals, animations, and effects for some kind of actor.
/// </summary>
public class Model : MonoBehaviour
{
    /**********/
    [Serializable]
    public class AttachNode
    {
        /// <summary>
        /// Matched by FindAttachNode and HasAttachNode with exact, case-sensitive string equality.
        /// </summary>
        public string Name;
        /// <summary>
        /// UpdateAttachNode can replace this, and DestroyChildEffects skips it when it is null or
        /// destroyed.
        /// </summary>
        public Transform Transform;
    }
    /**********/
    [Serializable]
    public class MultiAttachNode
    {
        public string Name;
        /// <summary>
        /// FindMultiAttachNode returns this array itself, so callers share it.
        /// </summary>
        public Transform[] Transforms;
    }
    /**********/
    [Serializable]
    public class RendererGroupNode
    {
        public string          Name;
        /// <summary>
        /// True makes FindRendererGroupRenderers gather from whole subtrees, inactive objects
        /// included; false reads only the listed transforms themselves.
        /// </summary>
        public bool            IncludeChildren;
        /// <summary>
        /// Entries that are not under the model's own transform are skipped when renderers are
        /// gathered.
        /// </summary>
        public Transform[]     Transforms;
    }
    /**********/
    [Serializable]
    public class Accessory
    {
        /// <summary>
        /// Candidates for this slot: Init chooses one and UpdateAccessories activates it while
        /// deactivating the rest.
        /// </summary>
        public GameObject[] Objects;
        /// <summary>
        /// Not serialized, so it is chosen again on each Init.
        /// </summary>
        [NonSerialized] public GameObject Object;
    }
    /**********/
    [Serializable]
    public class PrefabAttach
    {
        [SerializeField] public GameObject                  m_prefab;
        /// <summary>
        /// Passed to FindAttachNode, so an empty or unknown name parents the instance to the model
        /// root.
        /// </summary>
        [SerializeField] public string                       m_attachTo;
        /// <summary>
        /// A DynamicBone on the instance only receives this model's DynamicBoneColliders whose
        /// layer equals this value.
        /// </summary>
        [SerializeField] public DynamicBoneCollider.BoneLayer m_dynamicBoneLayer;
        [NonSerialized]  public GameObject Instance;
    }
    /**********/
    [SerializeField] AttachNode[]        m_attachNodes;
    [SerializeField] MultiAttachNode[]   m_multiAttachNodes;
    [SerializeField] RendererGroupNode[] m_rendererGroupNodes;
    [SerializeField] Accessory[]         m_accessories;
    [SerializeField] PrefabAttach[]      m_prefabAttach;
    /// <summary>
    /// Remapped onto the owner's model transform in Init, and only when the owner has a model.
    /// </summary>
    [SerializeField] SkinnedAttachment[] m_skinnedAttachments;
    /// <summary>
    /// Initialised with the owner's model transform under the same condition as skinned
    /// attachments.
    /// </summary>
    [SerializeField] ClothAttachment[]   m_clothAttachments;

    /// <summary>
    /// When set, Init builds the AnimatorProxy around it and makes sure a ModelAnimator is present.
    /// </summary>
    [SerializeField] Animator        m_mecanimator;
    [SerializeField] bool            m_proxyDebug;

    /// <summary>
    /// Looked up at the end of Init and switched to Disabled mode when found.
    /// </summary>
    RootMotion.Dynamics.PuppetMaster m_puppetMaster;
    
    /// <summary>
    /// Stays null until Init runs with an animator assigned.
    /// </summary>
    AnimatorProxy m_animatorProxy;

    /// <summary>
    /// Filled by Add, emptied by Remove, searched by GetEffectInstance and cleared by
    /// DestroyChildEffects.
    /// </summary>
    List<EffectInstance> m_effectInstances = new List<EffectInstance>();

    public delegate void EffectDelegate(Model a_model, EffectController a_effectController);

    EffectDelegate m_onEffect = null;

    /// <summary>
    /// Init overwrites this with a new random value, so a value set through Seed before Init does
    /// not survive.
    /// </summary>
    int m_seed;

    public RootMotion.Dynamics.PuppetMaster PuppetMaster { get { return m_puppetMaster; } }

    public Animator Animator { get { return m_mecanimator; } set { m_mecanimator = value; } }

    public AnimatorProxy AnimatorProxy { get { return m_animatorProxy; } }
    public bool AnimatorProxyDebug { get { return m_proxyDebug; } }

    public EffectDelegate OnEffect { get { return m_onEffect; } set { m_onEffect = value; } }

    /// <summary>
    /// Get the list of nodes that items can be attached to.
    /// </summary>
    public AttachNode[]   AttachNodes   { get { return m_attachNodes; } }
    public MultiAttachNode[]   MultiAttachNodes   { get { return m_multiAttachNodes; } }
    /// <summary>
    /// Get the list of nodes that renderers can be tagged with, allowing for targeted customisation
    /// </summary>
    public RendererGroupNode[] RendererGroupNodes { get { return m_rendererGroupNodes; } }
    /// <summary>
    /// Get skinned attachments stored on the model.
    /// These can be used for some customisable features to affect bone weights.
    /// </summary>
    public SkinnedAttachment[] SkinnedAttachments { get { return m_skinnedAttachments; } }

    public Accessory[] Accessories { get { return m_accessories; } }

    /// <summary>
    /// Get or set a random seed value. 
    /// Useful for deterministic generation of random numbers that must match up (eg stitching)
    /// </summary>
    public int       Seed          { get {return m_seed;} set {m_seed = value;} }

    /// <summary>
    /// Get the bounds of the model
    /// </summary>
    public Bounds        Bounds
    { 
        // Merges the world-space bounds of the active MeshRenderer and SkinnedMeshRenderer
        // components in the hierarchy; other renderer types are ignored.
        get 
        {
            Bounds? bounds = null;
            var renderers = GetComponentsInChildren<Renderer>();
            for(int i = 0; i < renderers.Length; i++)
            {
                var renderer = renderers[i];
                if(renderer is MeshRenderer || renderer is SkinnedMeshRenderer)
                {
                    // Bounds is a value type, so Encapsulate changes a copy that must be stored
                    // back into the nullable.
                    if(bounds.HasValue) {var combined = bounds.Value; combined.Encapsulate(renderer.bounds); bounds = combined;}
                    else                {bounds = renderer.bounds;}
                }
            }
            // With no active mesh or skinned mesh renderer, reading Value throws
            // InvalidOperationException.
            return bounds.Value;
        } 
    }

    /// <summary>
    /// Populate a model instance from a prefab.
    /// Should be used to fetch pooled instances in most cases, Init(a_proto) if instantiating from a prefab directly.
    /// If an object owner is passed, its model attachments will be initialised.
    /// </summary>
    public static Model Create(Model a_prefab, Transform a_parent, IModelOwner a_owner = null, string[] a_specificAccessories = null)
    {
        Model model = null;

        // A pooled instance is reparented, given the parent's layer and reactivated before use.
        if(LevelPool.Instance!=null)
        {
            model = LevelPool.Instance.Get<Model>(a_prefab);
            if(model!=null)
            {
                ObjectUtils.SetParent(model, a_parent);
                ObjectUtils.SetLayerRecursively(model.gameObject, 0, a_parent.gameObject.layer);
                model.gameObject.SetActive(true);
            }
        }

        // Instantiation is the fallback when there is no LevelPool or it returned nothing.
        if(model==null)
        {            
            model = ObjectUtils.Instantiate<Model>(a_prefab, a_parent, true);
        }

        // Both paths run Init, so reused instances also get a fresh seed, accessory picks and
        // attachments.
        model.Init(a_owner, a_specificAccessories);
        return model;
    }

    public static Model CreateFromPool(Model a_prefab, Transform a_parent, IModelOwner a_owner = null)
    {
        Pool pool = PoolManager.Instance[a_prefab];
        pool.KeepAliveOnSceneChange = true;
        
        // The cast gives null when the pooled item is not a Model, and the Init call then throws
        // NullReferenceException.
        Model model = pool.Get(a_parent) as Model;
        model.Init(a_owner, null);
        return model;   
    }

    public static void CreateInPool(Model a_prefab)
    {
        Pool pool = PoolManager.Instance[a_prefab];
        pool.KeepAliveOnSceneChange = true;

        // Creates an instance inside the pool ahead of use and initialises it with no owner, so
        // every accessory is picked at random.
        var item = pool.CreateInPool();
        if (item != null)
        {
            Model model = item as Model;
            model.Init(null, null);
        }
    }

    public void Init(IModelOwner a_owner = null, string[] a_specificAccessories = null)
    {
        // Assort the random seed
        m_seed = UnityEngine.Random.Range(0, Int32.MaxValue);

        // Setup mecanim proxy and attach component
        if(m_mecanimator!=null)
        {
            m_animatorProxy = new AnimatorProxy(m_mecanimator);
            
            // Reusing an existing ModelAnimator stops repeated Init calls on pooled instances from
            // adding a second one.
            ModelAnimator animator = GetComponent<ModelAnimator>();
            if(animator == null) animator = gameObject.AddComponent<ModelAnimator>();
            
            animator.Model = this;
        }

        // A named match from a_specificAccessories wins, otherwise a uniform pick: three objects
        // give Range(0, 3), so index 0, 1 or 2; each entry needs at least one object, because an
        // empty array makes index 0 out of range.
        foreach(var accessory in m_accessories)
        {
            var specific = PickSpecificAccessory(a_specificAccessories, accessory);
            if(specific != null)
            {
                accessory.Object = specific;
            }
            else
            {
                // Assort an accessory option
                int accessoryIndex = UnityEngine.Random.Range(0, accessory.Objects.Length);
                accessory.Object = accessory.Objects[accessoryIndex];
            }
        }

        // Accessory choices and ModelAttachment setup happen before the prefab attachments below
        // are instantiated.
        UpdateAccessories(a_owner);

        foreach(var prefabAttach in m_prefabAttach)
        {
            var attachNode = FindAttachNode(prefabAttach.m_attachTo);
            prefabAttach.Instance = ObjectUtils.Instantiate(prefabAttach.m_prefab, attachNode, false);

            // populate dynamic collision
            var dynamicBone = prefabAttach.Instance.GetComponent<DynamicBone>();
            if(dynamicBone)
            {
                // Colliders come from the whole active model hierarchy and are filtered down to
                // the attachment's layer.
                var colliders = base.gameObject.GetComponentsInChildren<DynamicBoneCollider>();
                dynamicBone.m_Colliders = colliders.Where((c)=>c.m_layer == prefabAttach.m_dynamicBoneLayer).ToList();
            }
        }
        
        // remap skinned attachment bones
        if(m_skinnedAttachments.Length > 0 || m_clothAttachments.Length > 0)
        {
            // With no owner, or an owner without a model, skinned and cloth attachments are left
            // as they are.
            Model owner = null;
            
            if(a_owner != null)
            {
                owner = a_owner.Model;
            }

            if(owner != null)
            {
                foreach(var attachment in m_skinnedAttachments)
                {
                    attachment.RemapBones(owner.transform);
                }

                foreach(var attachment in m_clothAttachments)
                {
                    attachment.Init(owner.transform);
                }
            }
        }

        // Found through ObjectUtils.GetChild; Disabled mode is set only when a PuppetMaster
        // exists.
        m_puppetMaster = ObjectUtils.GetChild<RootMotion.Dynamics.PuppetMaster>(this.transform);
        if(m_puppetMaster != null) {
            m_puppetMaster.mode = RootMotion.Dynamics.PuppetMaster.Mode.Disabled;
        }
    }

    /// <summary>
    /// Every name is checked against every object, and a later match overwrites an earlier one, so
    /// when two names each match an object, the match for the later name is returned; null means
    /// Init picks randomly.
    /// </summary>
    private static GameObject PickSpecificAccessory(string[] a_specificAccessories, Accessory a_accessory)
    {
        if(a_specificAccessories == null) return null;
        
        GameObject found = null;
        foreach(string accesoryName in a_specificAccessories)
        {
            foreach(var obj in a_accessory.Objects)
            {
                // The Unity boolean check skips null and destroyed objects.
                if(obj && obj.name == accesoryName)
                {
                    found = obj;
                }
            }
        }

        return found;
    }

    /// <summary>
    /// Get a named transform from AttachNodes. Returns root transform if name is empty or not found.
    /// </summary>
    /// <param name="a_attachNodeName"></param>
    /// <returns></returns>
    public Transform FindAttachNode(string a_attachNodeName)
    {
        // Empty or null names, and names not found below, both return the model root, so callers
        // use HasAttachNode to tell those cases apart.
        if(string.IsNullOrEmpty(a_attachNodeName)) 
            return transform;

        for (int i = 0; i < m_attachNodes.Length; ++i)
        {
            AttachNode node = m_attachNodes[i];
            if (node.Name == a_attachNodeName)
            {
                return node.Transform;
            }
        }
        
        return transform;
    }

    public bool HasAttachNode(string a_attachNodeName)
    {
        // Unlike FindAttachNode, an empty name counts as absent here rather than as the root.
        if(string.IsNullOrEmpty(a_attachNodeName))
            return false;

        for (int i = 0; i < m_attachNodes.Length; ++i)
        {
            var node = m_attachNodes[i];
            if (node.Name == a_attachNodeName)
                return true;
        }
        return false;
    }
    
    public Transform[] FindMultiAttachNode(string a_attachNodeName)
    {
        // Returns null, not an empty array, when there are no nodes, the name is empty or nothing
        // matches.
        if(m_multiAttachNodes.Length == 0 || string.IsNullOrEmpty(a_attachNodeName)) 
            return null;

        for (int i = 0; i < m_multiAttachNodes.Length; ++i)
        {
            var node = m_multiAttachNodes[i];
            if (node.Name == a_attachNodeName)
            {
                return node.Transforms;
            }
        }
        
        return null;
    }

    public bool HasMultiAttachNode(string a_attachNodeName)
    {
        if(m_multiAttachNodes.Length == 0 || string.IsNullOrEmpty(a_attachNodeName))
            return false;

        for (int i = 0; i < m_multiAttachNodes.Length; ++i)
        {
            var node = m_multiAttachNodes[i];
            if (node.Name == a_attachNodeName)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Always returns a list, empty when the name is empty or unknown; in IncludeChildren mode
    /// overlapping transforms can add the same renderer twice.
    /// </summary>
    public List<Renderer> FindRendererGroupRenderers(string a_attachNodeName)
    {
        var renderers = new List<Renderer>();
        
        if(!string.IsNullOrEmpty(a_attachNodeName))
        {
            foreach(var group in m_rendererGroupNodes)
            {
                if(group.Name == a_attachNodeName)
                {
                    // Recursively find renderers for group, matching the group recursion flag
                    if(group.IncludeChildren)
                    {
                        foreach(var transform in group.Transforms)
                        {
                            // IsChildOf is also true for the model's own transform.
                            if(transform.IsChildOf(this.transform))
                            {
                                renderers.AddRange(transform.GetComponentsInChildren<MeshRenderer>(true));
                                renderers.AddRange(transform.GetComponentsInChildren<SkinnedMeshRenderer>(true));
                            }
                        }
                    }
                    else
                    {
                        foreach(var transform in group.Transforms)
                        {
                            if(transform.IsChildOf(this.transform))
                            {
                                renderers.AddRange(transform.GetComponents<MeshRenderer>());
                                renderers.AddRange(transform.GetComponents<SkinnedMeshRenderer>());
                            }
                        }
                    }
                    // Only the first group with a matching name is used.
                    break;
                }
            }
        }
        return renderers;
    }

    /// <summary>
    /// Swap out an attach node refrence for another, eg if cloning a model instance with modified nodes.
    /// </summary>
    public void UpdateAttachNode(Transform a_from, Transform a_to)
    {
        // Every node pointing at a_from is redirected, not just the first.
        foreach(var node in m_attachNodes)
        {
            if(node.Transform == a_from)
                node.Transform = a_to;
        }
    }

    /// <summary>
    /// Destory all effect controllers on this model or a hard attachment, eg when changing look.
    /// </summary>
    public void DestroyChildEffects()
    {
        // Destroys the game objects of EffectControllers found under the root and under each
        // attach node, then empties the tracked list.
        DestroyChildEffects(transform);

        foreach(var node in m_attachNodes)
        {
            if(node.Transform)
                DestroyChildEffects(node.Transform);
        }

        m_effectInstances.Clear();
    }

    private void DestroyChildEffects(Transform a_transform)
    {
        // The controllers are copied to an array before any are destroyed.
        var childControllers = ObjectUtils.GetChildren<EffectController>(a_transform).ToArray();
        foreach(var childController in childControllers)
        {
            if(childController)
                ObjectUtils.Destroy(childController.gameObject);
        }
    }

    /// <summary>
    /// Linear search for the first instance whose SourceEffect matches; returns null when none
    /// does.
    /// </summary>
    public EffectInstance GetEffectInstance(Effect a_effect)
    {
        for(int i = 0; i < m_effectInstances.Count; ++i)
        {
            var instance = m_effectInstances[i];
            if(instance.SourceEffect == a_effect)
                return instance;
        }
        return null;
    }

    public void Add(EffectInstance a_effectInstance)
    {
        // Duplicates are not checked, and Remove only takes out the first occurrence.
        m_effectInstances.Add(a_effectInstance);
    }

    public void Remove(EffectInstance a_effectInstance)
    {
        m_effectInstances.Remove(a_effectInstance);
    }

    public void UpdateAccessories(IModelOwner a_owner)
    {
        // Only the chosen Object stays active, and null candidates are skipped; if Object is null,
        // every candidate is deactivated.
        foreach(var accessory in m_accessories)
        {
            foreach(var obj in accessory.Objects)
            {
                if(obj != null)
                {
                    obj.SetActive(obj == accessory.Object);
                }
            }
        }

        // Only ModelAttachments on this GameObject are initialised, not those on children.
        var attachments = GetComponents<ModelAttachment>();
        foreach(ModelAttachment attachment in attachments)
        {
            attachment.Init(this, a_owner);
        }
    }
}
