// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode): scenes by name, loaded empty
// (there are no scene files) at the start of the next frame, with the load and unload events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public partial struct Scene : IEquatable<Scene>
    {
        internal int m_handle;

        internal Scene(int handle) { m_handle = handle; }

        internal SceneManager.Data Data { get { return SceneManager.Get(m_handle); } }

        public string name { get { return Data?.m_name; } }
        /// <summary>
        /// Unity gives the scene's asset path here, such as a file under Assets ending in .unity;
        /// this stub gives the name, since its scenes have no files.
        /// </summary>
        public string path { get { return Data == null ? "" : Data.m_name; } }
        public bool isLoaded { get { return Data != null && Data.m_loaded; } }

        public bool IsValid() { return Data != null; }

        /// <summary>
        /// Unity throws an ArgumentException when the scene is not loaded; this stub makes no such
        /// check and just gathers the root objects whose handle matches.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (Object o in Object.Find(typeof(GameObject), true))
            {
                GameObject go = (GameObject)o;
                if (go.transform.parent == null && go.scene.m_handle == m_handle) roots.Add(go);
            }
            return roots.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_handle == b.m_handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_handle != b.m_handle; }
        public bool Equals(Scene other) { return m_handle == other.m_handle; }
        public override bool Equals(object other) { return other is Scene s && Equals(s); }
        public override int GetHashCode() { return m_handle; }
    }

    public static partial class SceneManager
    {
        internal class Data
        {
            public int m_handle;
            public string m_name;
            public bool m_loaded;
        }

        static readonly List<Data> s_scenes = new List<Data>();
        static int s_nextHandle;
        static Scene s_active;
        static Data s_dontDestroy;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static Data Get(int handle)
        {
            if (s_dontDestroy != null && s_dontDestroy.m_handle == handle) return s_dontDestroy;
            return s_scenes.Find(d => d.m_handle == handle);
        }

        static Data Add(string name)
        {
            Data d = new Data { m_handle = ++s_nextHandle, m_name = name, m_loaded = true };
            s_scenes.Add(d);
            return d;
        }

        // The scene that DontDestroyOnLoad moves objects to; not counted among the loaded scenes.
        internal static Scene DontDestroyOnLoadScene
        {
            get
            {
                if (s_dontDestroy == null) s_dontDestroy = new Data { m_handle = ++s_nextHandle, m_name = "DontDestroyOnLoad", m_loaded = true };
                return new Scene(s_dontDestroy.m_handle);
            }
        }

        public static int sceneCount { get { return s_scenes.Count; } }

        // An untitled scene is open from the start, as in a player started on a scene.
        public static Scene GetActiveScene()
        {
            if (s_scenes.Count == 0) s_active = new Scene(Add("").m_handle);
            return s_active;
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || scene.m_handle == s_dontDestroy?.m_handle) return false;
            s_active = scene;
            return true;
        }

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= s_scenes.Count) throw new ArgumentException("Invalid scene index: " + index);
            return new Scene(s_scenes[index].m_handle);
        }

        public static Scene GetSceneByName(string name)
        {
            Data d = s_scenes.Find(s => s.m_name == name);
            return new Scene(d == null ? 0 : d.m_handle);
        }

        public static Scene CreateScene(string sceneName)
        {
            if (s_scenes.Exists(s => s.m_name == sceneName)) throw new ArgumentException("A scene named '" + sceneName + "' is already loaded.");
            GetActiveScene();
            return new Scene(Add(sceneName).m_handle);
        }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }

        // Single unloads every loaded scene first; the new scene becomes active when it is the only one.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return new AsyncOperation(() =>
            {
                GetActiveScene();
                if (mode == LoadSceneMode.Single)
                    foreach (Data d in s_scenes.ToArray()) Unload(d);
                Scene scene = new Scene(Add(sceneName).m_handle);
                if (mode == LoadSceneMode.Single)
                {
                    SetActiveScene(scene);
                    Time.LevelLoaded();
                }
                sceneLoaded?.Invoke(scene, mode);
            });
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }

        /// <summary>
        /// Unity refuses to unload the last loaded scene; this stub has no such check, so
        /// sceneCount can reach zero.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            Data d = scene.Data;
            if (d == null || d == s_dontDestroy || !d.m_loaded) return null;
            return new AsyncOperation(() => Unload(d));
        }

        static void Unload(Data d)
        {
            if (!s_scenes.Contains(d)) return;
            Scene scene = new Scene(d.m_handle);
            foreach (GameObject root in scene.GetRootGameObjects()) Object.DestroyNow(root);
            // Unity raises SceneManager.sceneUnloaded when a scene is unloaded; this stub raises
            // no unload event.
            d.m_loaded = false;
            s_scenes.Remove(d);
            if (s_active == scene && s_scenes.Count > 0) SetActiveScene(new Scene(s_scenes[0].m_handle));
        }
    }
}
