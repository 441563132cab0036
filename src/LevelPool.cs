/*
 * Pre-instantiates inactive copies of the AI prefabs that a level's spawners use, plus their model
 * and behaviour tree prefabs, and hands them out by prefab. CacheAndBuild gathers spawners and
 * waits for their AI references to preload, then Cache resolves them into three prefab arrays and
 * BuildSliced creates one child per entry across frames. Each built pair is registered in
 * m_objectsByPrefab, which Get then drains. Building reads Level.Instance.PlayerSpawn, so a Level
 * must already exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelPool : MonoBehaviour
{
  private static LevelPool m_instance;
  public static LevelPool Instance
  {
    get { return m_instance; }
  }

  /// <summary>
  /// Maps each prefab to its unused instances; it is created in Awake, so Get needs Awake to have
  /// run.
  /// </summary>
  Dictionary<UnityEngine.Object, List<UnityEngine.Object>> m_objectsByPrefab;

  AI[] m_ai;
  Model[] m_models;
  BehaviourTree[] m_behaviourTrees;

  /// <summary>
  /// One entry per built instance, filled in the order models, behaviour trees, AI.
  /// </summary>
  ObjectPair[] m_objectPairs;

  [Serializable]
  public class ObjectPair
  {
    public UnityEngine.Object Prefab;
    public UnityEngine.Object Instance;
  }

  void Awake()
  {
    m_instance = this;
    m_objectsByPrefab = new Dictionary<UnityEngine.Object, List<UnityEngine.Object>>();
    Init();
  }

  void OnDestroy()
  {
    m_instance = null;
  }

  private Transform Origin
  {
    get { return Level.Instance.PlayerSpawn; }
  }

  public void Init()
  {
    if (m_objectPairs != null)
    {
      foreach (var pair in m_objectPairs)
      {
        InitObjectPair(pair);
      }
    }
  }

  public T Get<T>(T a_prefab) where T : Component
  {
    List<UnityEngine.Object> instances;
    if (m_objectsByPrefab.TryGetValue(a_prefab, out instances))
    {
      // Takes the last instance, and once a prefab's list is empty its key is removed. E.g. a
      // prefab cached twice yields two instances, then null.
      var obj = instances[instances.Count - 1];
      instances.RemoveAt(instances.Count - 1);
      
      if (instances.Count == 0)
        m_objectsByPrefab.Remove(a_prefab);

      return obj as T;
    }
    
    return null;
  }

  public IEnumerator CacheAndBuild(Action a_callback=null, bool a_doPreload=false)
  {
    List<AISpawner> spawners = new List<AISpawner>();

    // Uses the combat encounter's enemy and friendly spawners unless a boss battle manager exists,
    // in which case only its spawners are used.
    if (BossBattleManager.Instance == null)
    {
      CombatEncounter.Data encounterInfo = CombatEncounter.Instance.GetData();
      spawners.AddRange(encounterInfo.EnemySpawners);
      spawners.AddRange(encounterInfo.FriendlySpawners);
    }
    else
    {
      spawners.AddRange(BossBattleManager.Instance.AllSpawners);
    }

    // Preloading, then Cache, then the sliced build each finish before the next stage, with
    // one-frame yields between stages; the callback runs last.
    yield return StartCoroutine(WaitForSpawnersToLoad(spawners, a_doPreload));

    yield return null;

    Cache(spawners);
    yield return StartCoroutine(BuildSliced());

    yield return null;

    if (a_callback != null)
      a_callback();
  }
  
  public IEnumerator WaitForSpawnersToLoad(IEnumerable<AISpawner> a_spawners, bool a_doPreload)
  {
    foreach (AISpawner spawner in a_spawners)
    {
      foreach (AISpawner.Template t in spawner.AllTemplates)
      {
        AIRef a_ref = t.Ref;
        if (a_doPreload)
        {
          a_ref.Preload();
        }

        // The preload enumerator is stepped by hand and its values re-yielded, so the wait runs
        // inside this coroutine and templates are awaited one after another.
        IEnumerator preloadEnumerator = a_ref.WaitForPreload();
        while (preloadEnumerator.MoveNext())
        {
          yield return preloadEnumerator.Current;
        }
      }
    }
  }

  public void Cache(List<AISpawner> a_spawners)
  {
    // Cache AI templates
    List<AI> ai = new List<AI>();

    List<Model> models = new List<Model>();

    List<BehaviourTree> bts = new List<BehaviourTree>();

    foreach (AISpawner s in a_spawners)
    {
      // Adds one resolved AI prefab per template, duplicates included; each duplicate gets its own
      // pooled instance.
      ai.AddRange(s.AllTemplates.Select(t => t.Ref.ResolveAIPrefab()));

      AISpawnerThief thiefSpawner = s as AISpawnerThief;
      if (thiefSpawner != null)
      {
        CombatEncounter encounter = CombatEncounter.Instance;

        CombatObjectiveThief objective = encounter.GetObjective<CombatObjectiveThief>();
        if (objective != null)
        {
          // When the thief objective steals equipment, the AI just added for this spawner's last
          // template is dropped, and the first template's equipment model and behaviour tree are
          // cached instead.
          if (objective.DevStealEquipment || objective.StolenEquipmentCard != null)
          {
            ai.RemoveAt(ai.Count - 1);

            AI thiefPrefab = thiefSpawner.Templates[0].Ref.ResolveAIPrefab();
            Actor thiefActor = thiefPrefab.GetComponent<Actor>();
            ThiefController thief = thiefPrefab.GetComponent<ThiefController>();
            models.Add(thief.EquipmentModelPrefab);
            bts.Add(thiefActor.BehaviourTreePrefab);
          }
        }
      }
    }

    m_ai = ai.ToArray();
    // Models and trees come from the final AI list, so a dropped thief entry adds neither its
    // controller model nor its tree here.
    foreach (AI ai2 in m_ai)
    {
      Controller controller = ai2.GetComponent<Controller>();
      if (controller != null && controller.ModelPrefab != null)
      {
        models.Add(controller.ModelPrefab);
      }

      Actor actor = ai2.GetComponent<Actor>();
      if (actor != null && actor.BehaviourTreePrefab != null)
      {
        bts.Add(actor.BehaviourTreePrefab);
      }
    }

    m_models = models.ToArray();
    m_behaviourTrees = bts.ToArray();
  }

  public void Build()
  {
    // Removes previously built children before rebuilding.
    while (transform.childCount > 0)
      DestroyImmediate(transform.GetChild(0).gameObject);

    // Sized for all three arrays, so the shared index runs through them without overlap.
    m_objectPairs = new ObjectPair[m_ai.Length + m_models.Length + m_behaviourTrees.Length];

    int objectIndex = 0;
    BuildObjectPair(m_models, ref objectIndex);
    BuildObjectPair(m_behaviourTrees, ref objectIndex);
    BuildObjectPair(m_ai, ref objectIndex);
  }

  private void InitObjectPair(ObjectPair a_pair)
  {
    List<UnityEngine.Object> instances;
    if (!m_objectsByPrefab.TryGetValue(a_pair.Prefab, out instances))
    {
      instances = new List<UnityEngine.Object>();
      m_objectsByPrefab.Add(a_pair.Prefab, instances);
    }

    instances.Add(a_pair.Instance);
  }

  private void BuildObjectPair(Component[] a_objects, ref int a_index)
  {
    Transform origin = Origin;

    int start = a_index;
    foreach (Component obj in a_objects)
    {
      // Each copy is created at the player spawn under this transform, deactivated, and then given
      // the prefab's local position, rotation and scale.
      Component newObj = ObjectUtils.Instantiate(obj, transform, origin.position, origin.rotation);
      newObj.gameObject.SetActive(false);
      newObj.transform.localPosition = obj.transform.localPosition;
      newObj.transform.localRotation = obj.transform.localRotation;
      newObj.transform.localScale = obj.transform.localScale;

      m_objectPairs[a_index++] = new ObjectPair { Prefab = obj, Instance = newObj };
    }

    // Registers only the range this call added, from start up to the advanced index.
    if (m_objectsByPrefab != null)
    {
      for (int i = start; i < a_index; ++i)
      {
        InitObjectPair(m_objectPairs[i]);
      }
    }
  }

  /// <summary>
  /// A shared cursor for the sliced build, because C# iterators cannot take the ref parameter that
  /// BuildObjectPair uses.
  /// </summary>
  private int mSlicedIndex = 0;

  public IEnumerator BuildSliced()
  {
    while (transform.childCount > 0)
      DestroyImmediate(transform.GetChild(0).gameObject);

    m_objectPairs = new ObjectPair[m_ai.Length + m_models.Length + m_behaviourTrees.Length];

    mSlicedIndex = 0;
    yield return StartCoroutine(BuildObjectPairSliced(m_models));
    yield return StartCoroutine(BuildObjectPairSliced(m_behaviourTrees));
    yield return StartCoroutine(BuildObjectPairSliced(m_ai));
  }

  private IEnumerator BuildObjectPairSliced(Component[] a_objects)
  {
    Transform origin = Origin;

    int startingIndex = mSlicedIndex;

    foreach (Component obj in a_objects)
    {
      Component newObj = ObjectUtils.Instantiate(obj, transform, origin.position, origin.rotation);
      newObj.gameObject.SetActive(false);
      newObj.transform.localPosition = obj.transform.localPosition;
      newObj.transform.localRotation = obj.transform.localRotation;
      newObj.transform.localScale = obj.transform.localScale;

      m_objectPairs[mSlicedIndex++] = new ObjectPair { Prefab = obj, Instance = newObj };
      // Builds one copy per frame, so N prefabs take at least N frames.
      yield return null;
    }

    if (m_objectsByPrefab != null)
    {
      for (int i = startingIndex; i < mSlicedIndex; ++i)
      {
        InitObjectPair(m_objectPairs[i]);
      }
    }
  }
}
