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

        // The prefabs sit under an inactive root, as assets do: they never wake; their copies do.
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
            };
            List<GameObject> local = new List<GameObject>(), global = new List<GameObject>();
            foreach (Type type in singletons)
                (typeof(IGlobalSingleton).IsAssignableFrom(type) ? global : local).Add(Prefab(type).gameObject);
            local.Add(UI3DPrefab());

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
            GameState init = states.First(s => s is GameState_Init);
            Set(init, "m_startScreenInitMenu", MenuObject("StartScreenInit"));
            Set(init, "m_startScreenLoadingMenu", MenuObject("StartScreenLoading"));

            EditorDefaults(game);
            Set(game, "m_gameStates", states.ToArray());
            Set(game, "m_initialGameState", init);
            Set(game, "m_playerPrefab", Prefab(typeof(Player)));
            Set(game, "m_singletonPrefabs", local.ToArray());
            Set(game, "m_globalSingletonPrefabs", global.ToArray());
            game.m_globalPlatformSingletonPrefabs = new[]
            {
                new Game.PlatformDescriptor { platform = Game.Platform.Steam, singletons = new[] { Prefab(typeof(Fentera.Platform.SteamPlatform)).gameObject } },
            };
            root.SetActive(true);
            return game;
        }

        static Component Prefab(Type type)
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

        static Menu MenuObject(string name)
        {
            GameObject go = new GameObject(name);
            return (Menu)EditorDefaults(go.AddComponent<Menu>());
        }

        static void Set(object target, string field, object value)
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
        static Component EditorDefaults(Component c)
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
                    else if (ft.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.IsSerializable && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
            return c;
        }
    }
}
