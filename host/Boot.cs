// The engine's part of the start: the first scene ("UI") built in code, with the game's own components and
// their serialized fields set as the editor would, then frames run until a game state is entered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Boot
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // The prefabs sit under an inactive root, as assets do: they never wake; their copies do. The helpers below
        // that do the editor's part are public: the tests build the other scenes' objects with them.
        static GameObject s_prefabs;

        // Builds the scene and steps frames of deltaTime until the state named stopState is entered or
        // maxFrames have run; returns the names of the states entered, in order.
        public static List<string> Run(int maxFrames, string stopState, float deltaTime = 1f / 30f)
        {
            List<string> entered = new List<string>();
            Game game = BuildScene();
            game.OnGameStateEntered += a_state =>
            {
                entered.Add(a_state.GetType().Name);
                Debug.Log("Game state entered: " + a_state.GetType().Name);
            };
            for (int frame = 0; frame < maxFrames && !EngineLoop.QuitRequested; frame++)
            {
                EngineLoop.Step(deltaTime);
                if (entered.Count > 0 && entered[entered.Count - 1] == stopState) break;
            }
            return entered;
        }

        // Closes the game as the engine does on quit: every object of the run destroyed, singletons with them.
        public static void Stop()
        {
            foreach (Transform root in Resources.FindObjectsOfTypeAll(typeof(Transform)).Cast<Transform>().Where(t => t != null && t.parent == null).ToList())
                UnityEngine.Object.DestroyImmediate(root.gameObject);
            // Its scenes close too, for the next run to open afresh.
            List<UnityEngine.SceneManagement.Scene> scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(SceneManager.GetSceneAt).ToList();
            foreach (UnityEngine.SceneManagement.Scene scene in scenes) SceneManager.UnloadSceneAsync(scene);
            EngineLoop.Step(0f);
        }

        static Game BuildScene()
        {
            SceneManager.SetActiveScene(SceneManager.CreateScene("UI"));
            s_prefabs = new GameObject("Prefabs");
            s_prefabs.SetActive(false);

            // The singletons GameState_Init instantiates: global ones (IGlobalSingleton) persist across scenes.
            Type[] singletons =
            {
                typeof(AssetManager), typeof(ProfileManager), typeof(Fentera.Settings.SettingsManager),
                typeof(Fentera.Quality.QualitySettingsManager), typeof(Fentera.InputManager), typeof(MenuManager),
                typeof(SoundManager), typeof(UIManager), typeof(StartScreenController), typeof(UIModels),
                typeof(ModManager), typeof(AssetBundleManager),
            };
            List<GameObject> local = new List<GameObject>(), global = new List<GameObject>();
            foreach (Type type in singletons)
                (typeof(IGlobalSingleton).IsAssignableFrom(type) ? global : local).Add(Prefab(type).gameObject);
            local.Add(UI3DPrefab());
            local.Add(EventManagerPrefab());
            Wire(global.Concat(local));

            GameObject root = new GameObject("Game");
            root.SetActive(false);
            Game game = root.AddComponent<Game>();
            List<GameState> states = new List<GameState>();
            foreach (Type type in typeof(Game).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(GameState)) && !t.IsAbstract))
            {
                GameObject child = new GameObject(type.Name);
                child.transform.SetParent(root.transform);
                states.Add((GameState)EditorDefaults(child.AddComponent(type)));
            }
            GameState map = states.First(s => s is GameState_Map);
            Set(map, "m_skipSelectable", Child<UISelectable>(map, "Skip"));
            GameState start = states.First(s => s is GameState_StartScreen);
            foreach (string menu in new[] { "m_idleMenu", "m_readyMenu", "m_outMenu" })
                Set(start, menu, MenuObject("StartScreen" + char.ToUpper(menu[2]) + menu.Substring(3, menu.Length - 7)));
            Set(start, "m_selectableGroup", Child<UISelectableGroup>(start, "Selectables"));
            AnimatedProp sequence = Child<AnimatedProp>(start, "StartSequence");
            Animated(sequence);
            Set(start, "m_startSequence", sequence);
            GameState init = states.First(s => s is GameState_Init);
            Set(init, "m_startScreenInitMenu", MenuObject("StartScreenInit"));
            Set(init, "m_startScreenLoadingMenu", MenuObject("StartScreenLoading"));

            EditorDefaults(game);
            Set(game, "m_gameStates", states.ToArray());
            Set(game, "m_initialGameState", init);
            Component player = Prefab(typeof(Player));
            OwnChildren(player);
            // The card table's: the player's default poison data (an asset), at its defaults.
            Set(player, "m_defaultPoisonData", ScriptableObject.CreateInstance<PoisonData>());
            Set(game, "m_playerPrefab", player);
            Set(game, "m_singletonPrefabs", local.ToArray());
            Set(game, "m_globalSingletonPrefabs", global.ToArray());
            game.m_globalPlatformSingletonPrefabs = new[]
            {
                new Game.PlatformDescriptor { platform = Game.Platform.Steam, singletons = new[] { Prefab(typeof(Fentera.Platform.SteamPlatform)).gameObject } },
            };
            root.SetActive(true);
            return game;
        }

        public static Component Prefab(Type type)
        {
            GameObject go = new GameObject(type.Name);
            go.transform.SetParent(s_prefabs.transform);
            return EditorDefaults(go.AddComponent(type));
        }

        // The 3D UI with its NGUI camera.
        static GameObject UI3DPrefab()
        {
            Component ui = Prefab(typeof(UI3D));
            GameObject camera = new GameObject("UICamera", typeof(Camera));
            camera.transform.SetParent(ui.transform);
            Set(ui, "m_uiCamera", EditorDefaults(camera.AddComponent<UICamera>()));
            return ui.gameObject;
        }

        // The game's event hub, a scene singleton that nothing else creates: its value agents on it and, as its Awake
        // reads them, one child per event type.
        static GameObject EventManagerPrefab()
        {
            Component events = Prefab(typeof(Fentera.EventManager));
            foreach (Type type in typeof(Fentera.EventManager).Assembly.GetTypes().Where(t => !t.IsAbstract && !t.ContainsGenericParameters))
            {
                if (type.IsSubclassOf(typeof(ValueTypeAgent))) EditorDefaults(events.gameObject.AddComponent(type));
                else if (type.IsSubclassOf(typeof(Fentera.Event))) EditorDefaults(ChildObject(events, type.Name).AddComponent(type));
            }
            return events.gameObject;
        }

        // The serialized references inside the singleton prefabs, to their own children.
        static void Wire(IEnumerable<GameObject> prefabs)
        {
            foreach (GameObject go in prefabs)
            {
                StartScreenController start = go.GetComponent<StartScreenController>();
                if (start != null)
                {
                    OwnChildren(start);
                    Animated((AnimatedProp)typeof(StartScreenController).GetField("m_sequence", Fields).GetValue(start));
                    foreach (string logo in new[] { "m_defaultLogo", "m_chineseLogo" })
                    {
                        FieldInfo f = typeof(StartScreenController).GetField(logo, Fields);
                        object value = f.GetValue(start);
                        GameObject container = new GameObject(logo);
                        container.transform.SetParent(go.transform);
                        value.GetType().GetField("LogoContainer").SetValue(value, container);
                        f.SetValue(start, value);
                    }
                }
                SoundManager sound = go.GetComponent<SoundManager>();
                if (sound != null)
                {
                    SoundChannel[] channels = ((SoundChannel.Type[])Enum.GetValues(typeof(SoundChannel.Type))).Select(t =>
                    {
                        SoundChannel channel = (SoundChannel)Defaults(new SoundChannel());
                        Set(channel, "m_type", t);
                        return channel;
                    }).ToArray();
                    Set(sound, "m_channels", channels);
                    Set(sound, "m_mixer", new UnityEngine.Audio.AudioMixer { name = "Master" });
                }
                MenuManager menus = go.GetComponent<MenuManager>();
                if (menus != null)
                {
                    foreach (MenuManager.StackPriority priority in Enum.GetValues(typeof(MenuManager.StackPriority)))
                    {
                        MenuStack stack = Child<MenuStack>(menus, priority + "Stack");
                        Set(stack, "m_priority", priority);
                        ((List<MenuStack>)typeof(MenuManager).GetField("m_menuStacks", Fields).GetValue(menus)).Add(stack);
                    }
                }
            }
        }

        // A prefab's references to its own parts: each empty serialized GameObject or component field gets a child.
        public static void OwnChildren(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(Fields | BindingFlags.DeclaredOnly))
            {
                if (f.GetCustomAttribute<SerializeField>() == null && !f.IsPublic || f.GetValue(c) as UnityEngine.Object != null) continue;
                if (f.FieldType == typeof(GameObject)) f.SetValue(c, ChildObject(c, f.Name));
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                {
                    GameObject go = ChildObject(c, f.Name);
                    f.SetValue(c, f.FieldType == typeof(Transform) ? go.transform : EditorDefaults(go.AddComponent(f.FieldType)));
                }
            }
        }

        public static GameObject ChildObject(Component parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }

        // An animated prop's model with its animator, which reports its events.
        public static void Animated(AnimatedProp prop)
        {
            Model model = prop.gameObject.AddComponent<Model>();
            EditorDefaults(model);
            model.Animator = ChildObject(prop, "Animator").AddComponent<Animator>();
            model.Animator.gameObject.AddComponent<AnimatorEvents>();
        }

        public static T Child<T>(Component parent, string name) where T : Component
        {
            GameObject go = ChildObject(parent, name);
            return (T)EditorDefaults(go.AddComponent<T>());
        }

        // Menus are saved inactive (they deactivate on hide); the menu stack wakes them when pushed.
        public static Menu MenuObject(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return (Menu)EditorDefaults(go.AddComponent<Menu>());
        }

        public static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
                if (f == null) continue;
                f.SetValue(target, value);
                return;
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        // As the editor serializes a new component: arrays and lists empty, strings empty, serializable classes built.
        public static Component EditorDefaults(Component c)
        {
            return (Component)Defaults(c);
        }

        public static object Defaults(object c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
                {
                    if (f.IsStatic || f.GetValue(c) != null) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(c, Defaults(Activator.CreateInstance(ft)));
                }
            }
            return c;
        }
    }
}
