/*
 * Per-level lists of additive scenes and singleton prefabs, with methods that load or spawn them
 * on request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSettings : MonoBehaviour
{
  [SerializeField]
  string[] m_additiveLevels;

  [SerializeField]
  GameObject[] m_singletonPrefabs;

  [SerializeField]
  GameObject[] m_globalSingletonPrefabs;

  public void LoadAdditiveLevels()
  {
    foreach (string levelName in m_additiveLevels)
    {
		// Scenes load additively in array order, and Unity finishes each LoadScene on the next
		// frame rather than during this call.
		SceneManager.LoadScene(levelName, LoadSceneMode.Additive);
    }
  }

  public void InstantiateSingletons()
  {
    foreach (GameObject go in m_singletonPrefabs)
    {
      Instantiate(go);
    }
  }

  public void InstantiateGlobalSingletons()
  {
    foreach (GameObject go in m_globalSingletonPrefabs)
    {
      if (go)
      {
        // Checks the prefab's component, whose HasInstance reads static state, so a global
        // singleton is spawned and kept across loads only when none exists.
        IGlobalSingleton globalSingleton = go.GetComponent(typeof(IGlobalSingleton)) as IGlobalSingleton;
        if (!globalSingleton.HasInstance)
        {
          GameObject newInstance = Instantiate(go) as GameObject;
          DontDestroyOnLoad(newInstance);
        }
      }
    }
  }
}
