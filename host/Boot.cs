// The engine's part of the start: the loader scene loaded, and it and the scenes it loads (the first scene, "UI", and
// the start scene) built in code as they load, with the game's own components and their serialized fields set as the
// editor would, then frames run until a game state is entered.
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

        // Loads the loader scene and steps frames of a thirtieth of a second until the state named stopState is entered
        // or maxFrames have run; returns the names of the states entered, in order.
        public static List<string> Run(int maxFrames, string stopState)
        {
            return Run(maxFrames, stopState, new string[0]);
        }

        // The same with the player's presses, delivered in order, each as soon as its button can take it; the run
        // stops at stopState only once every press is delivered.
        public static List<string> Run(int maxFrames, string stopState, IList<string> presses)
        {
            // A run that stopped on an exception left its scenes: close them first.
            if (SceneManager.GetSceneByName("loader").isLoaded || SceneManager.GetSceneByName("UI").isLoaded) Stop();
            // The player starts on the loader scene, the build's first; each scene is built as it loads.
            SceneManager.sceneLoaded -= SceneLoaded;
            SceneManager.sceneLoaded += SceneLoaded;
            SceneManager.LoadScene("loader");
            return Continue(maxFrames, stopState, presses);
        }

        // Steps the frames on from where the game is (a test's goes on after a restart), as Run does; returns the names
        // of the states entered meanwhile, in order.
        public static List<string> Continue(int maxFrames, string stopState, IList<string> presses)
        {
            // Both names point at one list, so the state handler adds to the list this call
            // returns. Each Continue starts a new list, and lists returned earlier stop growing.
            List<string> entered = s_entered = new List<string>();
            int pressed = 0;
            for (int frame = 0; frame < maxFrames && !EngineLoop.QuitRequested; frame++)
            {
                EngineLoop.Step(1f / 30f);
                // Content waits for the first frame on which both managers exist, because Art
                // registers through AssetBundleManager.Instance. It runs once per UI scene load,
                // since SceneLoaded clears s_content when "UI" loads.
                if (!s_content && AssetManager.Instance != null && AssetBundleManager.Instance != null) Content(AssetManager.Instance);
                if (pressed < presses.Count && Press(presses[pressed])) pressed++;
                // The stop needs every press delivered and the latest state entered to be
                // stopState. A state that was entered and then left does not stop the run; with no
                // presses the check holds from the first frame.
                if (pressed == presses.Count && entered.Count > 0 && entered[entered.Count - 1] == stopState) break;
            }
            return entered;
        }

        // The states entered while Continue steps frames.
        static List<string> s_entered = new List<string>();

        // The editor's scenes, built as the game loads them, each while it is the active scene: the loader scene (at the
        // start, and again when a restart loads it), and the start and UI scenes that the loader brings in beside it.
        static void SceneLoaded(UnityEngine.SceneManagement.Scene a_scene, LoadSceneMode a_mode)
        {
            // GameObjects made without a parent go into the active scene, so each scene's parts
            // are built while it is active. The previous active scene is restored at the end.
            UnityEngine.SceneManagement.Scene active = SceneManager.GetActiveScene();
            SceneManager.SetActiveScene(a_scene);
            if (a_scene.name == "loader") LoaderScene();
            else if (a_scene.name == "start_scene") StartSceneParts();
            else if (a_scene.name == "UI")
            {
                s_content = false;
                BuildScene().OnGameStateEntered += a_state =>
                {
                    s_entered.Add(a_state.GetType().Name);
                    Debug.Log("Game state entered: " + a_state.GetType().Name);
                };
            }
            // Parts are woken only after every reference on them is set, then the list is emptied
            // so the next scene's load does not wake them again.
            foreach (GameObject part in s_sceneParts) part.SetActive(true);
            s_sceneParts.Clear();
            SceneManager.SetActiveScene(active);
        }

        // The loader scene: the Loader with its scenes (assets by reference), one splash menu (shown on PC), the loading
        // menu, the global singletons it makes before the game starts (the add-on and asset bundle managers), its UI
        // camera, its own menu manager with a stack a priority, and the Chinese health warning's panel.
        static void LoaderScene()
        {
            // The prefabs are assets: they outlive the scenes.
            if (s_prefabs == null)
            {
                s_prefabs = new GameObject("Prefabs");
                // Inactive, so none of its children run Awake or Start; DontDestroyOnLoad keeps it
                // through the loader scene's reloads.
                s_prefabs.SetActive(false);
                UnityEngine.Object.DontDestroyOnLoad(s_prefabs);
            }
            // Parts left by an earlier scene are dropped before the loader's own are listed.
            s_sceneParts.Clear();
            Loader loader = ScenePart<Loader>("Loader");
            Set(loader, "m_uiScene", SceneAsset("ui", "scene/ui:Assets/Scenes/UI.unity"));
            Set(loader, "m_startScene", SceneAsset("start_scene", "scene/start_scene:Assets/Scenes/Start/start_scene.unity"));
            SplashMenu splash = MenuObject("Splash").gameObject.AddComponent<SplashMenu>();
            splash.m_displayOnPlatforms = SplashPlatform.PC;
            Set(loader, "m_splashSequence", new List<SplashMenu> { splash });
            Set(loader, "m_loadingMenu", MenuObject("Loading"));
            Set(loader, "m_globalSingletonPrefabs", new[] { Prefab(typeof(AddonManager)).gameObject, Prefab(typeof(AssetBundleManager)).gameObject });
            UICamera camera = ScenePart<UICamera>("UICamera");
            camera.gameObject.AddComponent<Camera>();
            Set(loader, "m_uiCamera", camera);
            MenuManager menus = ScenePart<MenuManager>("MenuManager");
            MenuStacks(menus);
            Set(loader, "m_loaderMenuManager", menus);
            Set(loader, "m_chineseHealthWarning", ScenePart<UIPanel>("ChineseHealthWarning"));
        }

        // The game data of the first scene, in its plainest working form, given to the asset libraries as AssetManager
        // wakes (before its Start bookmarks them: LoadModAssets reverts to the bookmark): the campaign's challenge set
        // with one tier holding one challenge card, whose challenge has its data id and setup (the home card table),
        // the player's initial deck and loadout, empty, the card manager's two high score traits, dealer's mark and chance
        // cards, one add-on; and the customised player's blank art.
        static bool s_content;
        static CardMark s_dealerMark;
        static ChanceCard[] s_chanceCards;

        static void Content(AssetManager assets)
        {
            s_content = true;
            CustomisationArt();
            Challenge challenge = (Challenge)Prefab(typeof(Challenge));
            Identify(challenge, "m_data", "challenge_first");
            ChallengeCard card = (ChallengeCard)Prefab(typeof(ChallengeCard));
            card.name = "challenge_first";
            Set(card, "m_assetGuid", card.name);
            Identify(card, "m_cardData", "challenge_first");
            Set(card, "m_challengePrefab", challenge);
            assets.Cards.Add(card);

            Component set = Prefab(typeof(ChallengeSet));
            // The set is named after the enum member, e.g. "ChallengeSet_Game", and that name is
            // also its asset guid.
            set.name = ChallengeManager.ChallengeSetNames.ChallengeSet_Game.ToString();
            Set(set, "m_assetGuid", set.name);
            // EditorDefaults runs first so the tier's other lists exist, then its card links are
            // replaced by the one card.
            Set(EditorDefaults(set.gameObject.AddComponent<ChallengeTier>()), "m_challengeCardLinks", new List<CardLink> { new CardLink(card) });
            assets.ChallengeSets.Add((ChallengeSet)set);

            // The card manager's high score traits.
            foreach (string trait in new[] { "trait_high_score", "trait_high_score_short" })
            {
                // These ids are the ones Wire puts on the card manager's high score TraitLinks.
                Component t = Prefab(typeof(Trait));
                t.name = trait;
                Set(t, "m_assetGuid", trait);
                assets.Traits.Add((Trait)t);
            }

            // One paid add-on on Steam (a DLC this user does not own), for the store's list.
            Component addon = Prefab(typeof(AddonSet));
            addon.name = "addonset_first";
            Set(addon, "m_id", addon.name);
            Set(addon, "m_assetGuid", addon.name);
            Set(addon, "m_addonType", AddonSet.AddonType.Paid);
            Set(addon, "m_availablePlatforms", new List<Game.Platform> { Game.Platform.Steam });
            Set(addon, "m_platformAdditionalContent", new Fentera.Platform.Models.PlatformAdditionalContent { SteamDLCAppID = 1 });
            assets.AddonSets.Add((AddonSet)addon);

            // The dealer's mark, which the card manager puts on the cards the dealer adds to a challenge's deck.
            assets.CardMarks.Add(s_dealerMark);
            // The card manager's chance cards, which cards are made from by their ids.
            foreach (ChanceCard chance in s_chanceCards) assets.Cards.Add(chance);

            // These ids match the CardSetLinks that BuildScene gives the player's m_initialDeck
            // and m_initialLoadout.
            foreach (string cards in new[] { "player_initial_deck", "player_initial_loadout" })
            {
                Component cardSet = Prefab(typeof(CardSet));
                cardSet.name = cards;
                Set(cardSet, "m_id", cards);
                Set(cardSet, "m_assetGuid", cards);
                assets.CardSets.Add((CardSet)cardSet);
            }
        }

        // Blank art that the start screen's customised player loads by reference: a gender set a gender (one ethnicity
        // set each with its head, one style set, one colour set) and the default armour's model a gender, each
        // registered in its bundle under the reference the prefabs carry.
        static void CustomisationArt()
        {
            foreach (string gender in new[] { "male", "female" })
            {
                // References take the form bundle:asset. Here "player_gender_male:male" is bundle
                // "player_gender_male", asset "male", the string that BuildScene and Wire give the
                // gender set fields.
                PlayerGenderSet set = Art<PlayerGenderSet>("player_gender_" + gender, gender);
                foreach (string ethnicity in new[] { "caucasian", "hispanic", "asian", "african" })
                {
                    Set(Art<PlayerEthnicitySet>("player_ethnicity_" + ethnicity, gender), "m_headModelPrefab", Prefab(typeof(Model)));
                    // The field name is built from the ethnicity: "asian" sets m_asianEthnicitySet
                    // to "player_ethnicity_asian:" plus the gender.
                    Set(set, "m_" + ethnicity + "EthnicitySet", "player_ethnicity_" + ethnicity + ":" + gender);
                }
                Art<PlayerStyleSet>("player_styles", gender);
                Set(set, "m_styleSets", new[] { "player_styles:" + gender });
                Art<Model>("player_armour", gender);
                Art<PlayerColourSet>("player_colours", gender);
                Set(set, "m_colourSets", new[] { "player_colours:" + gender });
            }
        }

        static T Art<T>(string bundle, string asset) where T : Component
        {
            Component art = Prefab(typeof(T));
            art.name = asset;
            AssetBundleManager.Instance.RegisterAsset(bundle, asset, art.gameObject);
            return (T)art;
        }

        // A data object's id, in a field the editor has built.
        static void Identify(object owner, string field, string id)
        {
            FieldInfo f = owner.GetType().GetField(field, Fields);
            // An empty field gets a new instance of its declared type. The value is written back,
            // so struct-typed data keeps its Id.
            object data = f.GetValue(owner) ?? Activator.CreateInstance(f.FieldType);
            data.GetType().GetField("Id").SetValue(data, id);
            f.SetValue(owner, data);
        }

        // The player's pad, which the stand-ins lack: a press names a button (see ButtonName, or a list's copy by its name
        // without spaces and "(Clone)" up to its index: "LoadSlot(0)") and is taken once that button can be hovered (its
        // menu up and done moving, its group open); then the pad moves the selection onto it and, once the hover has had
        // a frame (a settings section's controls are drawn as it is hovered), presses Select, as UISelection runs a pad's
        // Select. "Cancel" presses Cancel on the hovered button, "Left" and "Right" push the stick on it (a slider moves
        // a tenth).
        public static bool Press(string name)
        {
            // The player waits out the boot (GameState_Init) and menus in motion.
            if (Game.Instance == null || Game.Instance.ActiveGameState is GameState_Init || MenuManager.Instance.IsTransitioning) return false;
            // "Save" stands in for the rest of a first run, which the first scene does not hold (the intro's card table):
            // once New game's profile is set up, it is saved in its slot as the game's first save would.
            if (name == "Save")
            {
                // In other states the press waits; the save is started without waiting on it, and
                // the press counts as delivered at once.
                if (!(Game.Instance.ActiveGameState is GameState_Start || Game.Instance.ActiveGameState is GameState_Intro)) return false;
                Debug.Log("[Pad] Save");
                ProfileManager.Instance.SaveAsync();
                return true;
            }
            if (name == "Cancel" || name == "Left" || name == "Right")
            {
                // The last valid selection in UISelectionManager.Selections that has something
                // hovered takes the press.
                UISelection top = UISelectionManager.Selections.LastOrDefault(s => s.IsValid && s.HoveredObject != null);
                if (top == null) return false;
                Debug.Log("[Pad] " + name + " on " + top.HoveredObject.name);
                if (name == "Cancel") top.OnCancel();
                else top.OnNavigate((InputButton)Enum.Parse(typeof(InputButton), name));
                return true;
            }
            UISelectable button = UnityEngine.Object.FindObjectsOfType<UISelectable>()
                .FirstOrDefault(s => (ButtonName(s) == name || s.name.Replace("(Clone)", "").Replace(" ", "").StartsWith(name) && name.EndsWith(")")) && s.IsSelectable && s.IsValid);
            bool hovered = button != null && button.Selection.HoveredObject == button;
            // hovered is read before TryHover moves the hover, so a button's first call only
            // hovers it and returns false; a later frame's call finds it hovered and selects it.
            // This gives the hover the frame it needs before Select.
            if (button == null || !UISelection.TryHover(button) || !hovered) return false;
            Debug.Log("[Pad] Select " + name);
            button.Selection.OnSelect();
            return true;
        }

        // A button's name: its object's; a dialogue's option's, its place's ("New"); a prefab's copy that the game leaves
        // unnamed, the prefab's with its place among its like ("Section(2)", "Slider(0)").
        static string ButtonName(UISelectable s)
        {
            // A dialogue button is named by its parent, which DialoguePrefab names after the
            // option.
            if (s.GetComponent<UIDialogueButton>() != null) return s.transform.parent.name;
            if (!s.name.EndsWith("(Clone)")) return s.name;
            // The place is zero-based among siblings of the same name: the second of three
            // "Section(Clone)" siblings gives "Section(1)".
            int place = s.transform.parent.Cast<Transform>().Where(t => t.name == s.name).ToList().IndexOf(s.transform);
            return s.name.Replace("(Clone)", "(" + place + ")");
        }

        // Closes the game as the engine does on quit: the player prefs written, every object of the run destroyed,
        // singletons with them.
        public static void Stop()
        {
            SceneManager.sceneLoaded -= SceneLoaded;
            PlayerPrefs.Save();
            // FindObjectsOfTypeAll also finds inactive and DontDestroyOnLoad roots, so the prefab
            // root goes too. s_prefabs then compares equal to null, and LoaderScene builds it
            // afresh. The roots are listed before any is destroyed.
            foreach (Transform root in Resources.FindObjectsOfTypeAll(typeof(Transform)).Cast<Transform>().Where(t => t != null && t.parent == null).ToList())
                UnityEngine.Object.DestroyImmediate(root.gameObject);
            // Its scenes close too, for the next run to open afresh.
            List<UnityEngine.SceneManagement.Scene> scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(SceneManager.GetSceneAt).ToList();
            foreach (UnityEngine.SceneManagement.Scene scene in scenes) SceneManager.UnloadSceneAsync(scene);
            CombatEncounter.CombatEncounterEvents.Instance.Dispose(); // the fights' static handlers go, as GameResetHelper clears them
            EngineLoop.Step(0f);
            // This is cleared after the zero-time step, so the next Continue loop is not cut short
            // by this run's quit.
            EngineLoop.QuitRequested = false; // the next run starts afresh
        }

        static Game BuildScene()
        {
            // The singletons GameState_Init instantiates: global ones (IGlobalSingleton) persist across scenes.
            Type[] singletons =
            {
                typeof(AssetManager), typeof(ProfileManager), typeof(Fentera.Settings.SettingsManager),
                typeof(Fentera.Quality.QualitySettingsManager), typeof(Fentera.InputManager), typeof(MenuManager),
                typeof(SoundManager), typeof(MusicManager), typeof(UIManager), typeof(StartScreenController), typeof(UIModels),
                typeof(ModManager),
                typeof(ChallengeManager), typeof(ShardManager), typeof(CardManager), typeof(TokenManager), typeof(EquipmentStats),
                typeof(CardTableLoader), typeof(PoolManager),
            };
            List<GameObject> local = new List<GameObject>(), global = new List<GameObject>();
            foreach (Type type in singletons)
                (typeof(IGlobalSingleton).IsAssignableFrom(type) ? global : local).Add(Prefab(type).gameObject);
            local.Add(UI3DPrefab());

            // Options and meta: the voice, the achievements with their loader and stat manager prefabs (the loader lists
            // one: a Skulls creature defeated in combat), and the debug menu.
            local.Add(Prefab(typeof(Voice)).gameObject.AddComponent<AudioSource>().gameObject); // its source beside it
            Component achievements = Prefab(typeof(AchievementManager)), loader = Prefab(typeof(AchievementLoader));
            Component skulls = Prefab(typeof(Achievement_DefeatCreatureInCombat));
            Set(skulls, "m_baseId", "DEFEAT_SKULLS");
            Set(skulls, "m_steamId", "DEFEAT_SKULLS");
            Set(skulls, "m_creatureType", CreatureType.Skulls);
            Set(skulls, "m_targetCount", 1);
            Set(loader, "m_achievements", new[] { (Achievement)skulls });
            Set(achievements, "m_achivementLoaderPrefab", loader);
            Set(achievements, "m_statManagerPrefab", Prefab(typeof(StatManager)));
            global.Add(achievements.gameObject);
            local.Add(Prefab(typeof(Fentera.UI.DebugMenu)).gameObject);
            local.Add(EventManagerPrefab());
            Wire(global.Concat(local));

            GameObject root = new GameObject("Game");
            // The Game and its states stay asleep until every field is set; the root is woken
            // last.
            root.SetActive(false);
            Game game = root.AddComponent<Game>();
            List<GameState> states = new List<GameState>();
            // Every concrete GameState in Game's assembly gets its own child, named after its
            // type.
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
            StartScreenParts();
            GameState init = states.First(s => s is GameState_Init);
            Set(init, "m_startScreenInitMenu", MenuObject("StartScreenInit"));
            Set(init, "m_startScreenLoadingMenu", MenuObject("StartScreenLoading"));
            StateMenus(states);
            RunEndStateParts(states);
            LevelInParts(states.OfType<GameState_Level_In>().First());

            EditorDefaults(game);
            Set(game, "m_gameStates", states.ToArray());
            Set(game, "m_initialGameState", init);
            Component player = Prefab(typeof(Player));
            OwnChildren(player);
            // m_customisation was filled by OwnChildren just above.
            Component customisation = (Component)typeof(Player).GetField("m_customisation", Fields).GetValue(player);
            Set(customisation, "m_maleGenderSet", "player_gender_male:male");
            Set(customisation, "m_femaleGenderSet", "player_gender_female:female");
            Set(player, "m_initialDeck", new CardSetLink { m_id = "player_initial_deck" });
            Set(player, "m_initialLoadout", new CardSetLink { m_id = "player_initial_loadout" });
            // The card table's: the player's default poison data (an asset), at its defaults.
            Set(player, "m_defaultPoisonData", ScriptableObject.CreateInstance<PoisonData>());
            Set(game, "m_playerPrefab", player);
            Set(game, "m_singletonPrefabs", local.ToArray());
            Set(game, "m_globalSingletonPrefabs", global.ToArray());
            game.m_globalPlatformSingletonPrefabs = new[]
            {
                new Game.PlatformDescriptor { platform = Game.Platform.Steam, singletons = new[] { Prefab(typeof(Fentera.Platform.SteamPlatform)).gameObject } },
            };
            // Scene parts wake before the Game root, so they are awake when its states wake.
            foreach (GameObject part in s_sceneParts) part.SetActive(true);
            root.SetActive(true);
            return game;
        }

        // The first scene's parts outside the game's prefabs that its code looks up: saved inactive here and woken
        // with the scene, their references set first.
        static List<GameObject> s_sceneParts = new List<GameObject>();

        static T ScenePart<T>(string name) where T : Component
        {
            // Each part is a root of the active scene, kept asleep until SceneLoaded wakes it.
            GameObject go = new GameObject(name);
            go.SetActive(false);
            s_sceneParts.Add(go);
            return (T)EditorDefaults(go.AddComponent<T>());
        }

        static void StartScreenParts()
        {
            s_sceneParts.Clear();
            ScenePart<InControl.InControlManager>("InControl");
            ScenePart<LanguageManager>("LanguageManager");
            StringLibrary<GlobalStringLibrary>(ScenePart<GlobalStrings>("GlobalStrings")); // the global strings' library beside them
            ScenePart<UIStrings>("UIStrings");
            ScenePart<TraitStringLibrary>("TraitStringLibrary"); // the traits' strings, which the UI's string library nests

            // The UI's input, which the selections take their navigation from; one selection per category (the order is
            // their priority), each with its blocker group, and the nav bar's.
            ScenePart<UIInputManager>("UIInputManager");
            UISelectionManager selectionManager = ScenePart<UISelectionManager>("UISelectionManager");
            UISelection Selection(Type type, SelectionCategory category)
            {
                // Each selection has its own child under the manager, named after its category.
                UISelection selection = (UISelection)EditorDefaults(ChildObject(selectionManager, category.ToString()).AddComponent(type));
                Set(selection, "m_category", category);
                Set(selection, "m_selectionBlockerGroup", Group(selection, "Blocker", category));
                return selection;
            }
            // This yields every category from Main up to, but not including, Navigation, in enum
            // order. Navigation gets the UINavSelection below.
            Set(selectionManager, "m_selections", Enum.GetValues(typeof(SelectionCategory)).Cast<SelectionCategory>()
                .Where(c => c >= SelectionCategory.Main && c < SelectionCategory.Navigation).Select(c => Selection(typeof(UISelection), c)).ToArray());
            Set(selectionManager, "m_navSelection", Selection(typeof(UINavSelection), SelectionCategory.Navigation));

            ModDialogParts();
            SaveSlotParts();
        }

        // The start screen's menu: its buttons in one group, laid out by a grid. It is the start scene's, which the
        // loader brings in before the first scene, so it wakes before ProfileManager is made; GameState_Profile unloads
        // it once the card table is in.
        static void StartSceneParts()
        {
            StartScreenHelper helper = ScenePart<StartScreenHelper>("StartScreenHelper");
            StartScreenUI ui = Child<StartScreenUI>(helper, "StartScreenUI");
            Set(helper, "m_startScreenUI", ui);
            // The buttons show with the ready menu; the store's is the goblin UI's (the content feed's is not).
            Menu readyMenu = MenuObject("StartScreenReady");
            Set(ui, "m_readyMenu", readyMenu);
            Set(ui, "m_useGoblinUI", true);
            UISelectableGroup buttons = Group(ui, "Buttons", SelectionCategory.Main);
            Set(ui, "m_selectableGroup", buttons);
            UIGrid grid = Child<UIGrid>(readyMenu, "Grid");
            Set(ui, "m_buttonGrid", grid);
            foreach (string button in new[] { "Continue", "NewGame", "LoadGame", "Settings", "EndlessMode", "Store", "Mods" })
                Set(ui, "m_" + char.ToLower(button[0]) + button.Substring(1) + "Button", Button(buttons, grid, button));
            Set(ui, "m_moddingContinueContainer", ChildObject(readyMenu, "ModdingContinue"));
            Set(ui, "m_worldAnchor", Child<WorldToScreenAnchor>(readyMenu, "Anchor"));

            // Add-on content: the store's list, one item a set, and its back button.
            AddonContentUI addons = Child<AddonContentUI>(helper, "AddonContentUI");
            Set(helper, "m_addonContentUI", addons);
            Set(addons, "m_menu", MenuObject("AddonContent"));
            Set(addons, "m_selectableGroup", Group(addons, "Selectables", SelectionCategory.Main));
            Set(addons, "m_backButtonSelectable", Button(null, addons, "AddonBack"));
            Set(addons, "m_claimButtonSelectable", Button(null, addons, "Claim"));
            AddonContentUIItem item = (AddonContentUIItem)Prefab(typeof(AddonContentUIItem));
            // The item is a widget and its own button.
            EditorDefaults(item.gameObject.AddComponent<UIWidget>());
            UISelectable itemButton = (UISelectable)EditorDefaults(item.gameObject.AddComponent<UISelectable>());
            itemButton.SelectionCategory = SelectionCategory.Main;
            Set(item, "m_selectable", itemButton);
            OwnChildren(item);
            Set(addons, "m_addonContentUIItemPrefab", item);
            OwnChildren(addons);
            OwnChildren((SimpleBrowser)typeof(AddonContentUI).GetField("m_browser", Fields).GetValue(addons));
        }

        // The mod dialog, awake from the start (the start screen opens it through its Instance), with its menu, its
        // group (Cancel closes it, through the group's back button), and the 2D UI's nav bar that shows its actions.
        static void ModDialogParts()
        {
            UI2D ui2D = ScenePart<UI2D>("UI2D");
            GameObject camera = new GameObject("UICamera", typeof(Camera));
            camera.transform.SetParent(ui2D.transform);
            Set(ui2D, "m_uiCamera", EditorDefaults(camera.AddComponent<UICamera>()));
            SelectionNavBar navBar = Child<SelectionNavBar>(ui2D, "PrimaryNavBar");
            Set(navBar, "m_transition", Child<Transition>(navBar, "Transition"));
            Set(ui2D, "m_primaryNavBar", navBar);
            Set(ui2D, "m_combatHud", CombatHudParts(ui2D));
            // The card table's, each with its own parts: the atlas, the info panels, the browser's and the inventory's nav
            // bars, the dice's status, the indicators, the subtitle...
            OwnParts(ui2D, 4);
            // The card table's: the nav bar's control sets (pad, keyboard and mouse), each a button per action it shows.
            foreach (string set in new[] { "m_controllerControlSet", "m_kmControlSet" })
            {
                // The child is the field name without "m_": "m_kmControlSet" gives "kmControlSet".
                SelectionNavBarControlSet controls = Child<SelectionNavBarControlSet>(navBar, set.Substring(2));
                foreach ((string button, InputButton input) in new[] { ("m_confirmButton", InputButton.Select), ("m_cancelButton", InputButton.Cancel), ("m_f1Button", InputButton.F1), ("m_f2Button", InputButton.F2), ("m_f3Button", InputButton.F3) })
                {
                    NavBarButton b = Child<NavBarButton>(controls, button.Substring(2));
                    Set(b, "m_inputButton", input);
                    Set(controls, button, b);
                }
                Set(navBar, set, controls);
            }

            UIModDialog dialog = ScenePart<UIModDialog>("UIModDialog");
            Set(dialog, "m_menu", MenuObject("ModDialog"));
            // The group's back button is both its fallthrough and its default, so Cancel and the
            // first hover both land on it.
            UISelectableGroup group = (UISelectableGroup)EditorDefaults(dialog.gameObject.AddComponent<UISelectableGroup>());
            Set(group, "m_selectionCategory", SelectionCategory.Main);
            UISelectable back = Button(group, dialog, "ModsBack");
            Set(group, "m_fallthroughSelectable", back);
            Set(group, "m_defaultSelectable", back);
            Set(dialog, "m_percentItemPrefab", Prefab(typeof(UISaveSlotPercentItem)));
            Set(dialog, "m_modInfoScrollView", ScrollView(dialog, "ModInfo"));
            OwnChildren(dialog);
            PipMenu pips = (PipMenu)typeof(UIModDialog).GetField("m_pipMenu", Fields).GetValue(dialog);
            Set(pips, "m_pipPrefab", Prefab(typeof(UISelectable)));
            OwnChildren(pips);
            UIModConfig config = (UIModConfig)typeof(UIModDialog).GetField("m_modConfig", Fields).GetValue(dialog);
            Set(config, "m_modPrefab", Prefab(typeof(UIMod)));
            Set(config, "m_modConflictPrefab", Prefab(typeof(UIModConflict)));
            Set(config, "m_modContentsScrollView", ScrollView(config, "Contents"));
            OwnChildren(config);
            // The workshop's featured mod: a button, with its loading and loaded looks fading as panels.
            Component features = (Component)typeof(UIModDialog).GetField("m_modFeaturePanel", Fields).GetValue(dialog);
            Set(EditorDefaults(features.gameObject.AddComponent<UISelectableGroup>()), "m_selectionCategory", SelectionCategory.Main);
            UIModFeaturePanelItem featured = Child<UIModFeaturePanelItem>(features, "Featured");
            EditorDefaults(featured.gameObject.AddComponent<UISelectable>());
            foreach (string look in new[] { "m_loadingContainer", "m_loadedContainer", "m_textureLoadIcon" })
            {
                GameObject go = ChildObject(featured, look);
                EditorDefaults(go.AddComponent<UIPanel>());
                Set(featured, look, EditorDefaults(go.AddComponent<PanelAlphaTween>()));
            }
            OwnChildren(featured);
            Set(features, "m_featuredItem", featured);
            OwnChildren(features);
        }

        // The save slot selector (Load game, and GameState_Profile when no profile is loaded): its menu holds the slots'
        // container and the back button; a slot is its own group, its load button named "Load" (pressed as
        // "LoadSlot(n)" once the selector has named it after its slot).
        static void SaveSlotParts()
        {
            UISaveSlotSelector selector = ScenePart<UISaveSlotSelector>("UISaveSlotSelector");
            Menu menu = MenuObject("SaveSlots");
            Set(selector, "m_Menu", menu);
            Set(selector, "m_SelectableGroup", Group(selector, "Slots", SelectionCategory.Main));
            Set(selector, "m_ItemContainer", ChildObject(menu, "Items").transform);
            Set(selector, "m_backButtonSelectable", Button(null, menu, "SlotsBack"));

            UISaveSlotContainer slot = (UISaveSlotContainer)Prefab(typeof(UISaveSlotContainer));
            slot.name = "Slot";
            UISelectableGroup slotGroup = (UISelectableGroup)EditorDefaults(slot.gameObject.AddComponent<UISelectableGroup>());
            Set(slotGroup, "m_selectionCategory", SelectionCategory.Main);
            Set(slot, "m_selectableGroup", slotGroup);
            Set(slot, "m_selectable", Button(null, slot, "Load"));
            foreach (string button in new[] { "m_deleteButtonSelectable_Standalone", "m_deleteButtonSelectable_Other", "m_modButtonSelectable" })
                Set(slot, button, Button(null, slot, button.Substring(2)));
            Set(slot, "m_percentItemPrefab", Prefab(typeof(UISaveSlotPercentItem)));
            foreach (string label in new[] { "m_SlotNameLabel", "m_emptyDescriptionLabel" }) // the labels it localises
                Set(slot, label, Child<UILocalize>(slot, label).GetComponent<UILabel>());
            OwnChildren(slot);
            Set(selector, "m_SaveSlotSelectorPrefab", slot);

            // The new save's dialog, for an empty slot: its menu, its group and list of slots to clone (the slot prefab),
            // and its two questions, clone or new and mods or not.
            UISaveCreateDialog create = ScenePart<UISaveCreateDialog>("UISaveCreateDialog");
            Set(EditorDefaults(create.gameObject.AddComponent<UISelectableGroup>()), "m_selectionCategory", SelectionCategory.Main);
            Set(create, "m_menu", MenuObject("SaveCreate"));
            Set(create, "m_itemPrefab", slot);
            Set(create, "m_cloneOrNewDialogPrefab", DialoguePrefab("CloneOrNew", "Clone", "New", "CancelNew"));
            Set(create, "m_modDialogPrefab", DialoguePrefab("ModsOrNot", "WithMods", "NoMods", "CancelMods"));
            OwnChildren(create);
        }

        // A dialogue prefab: its UI with a button a place (the places named after their options, as the pad presses
        // them), on the dialogue stack.
        public static Dialogue DialoguePrefab(string name, params string[] options)
        {
            Dialogue dialogue = (Dialogue)Prefab(typeof(Dialogue));
            dialogue.name = name;
            Set(dialogue, "m_priority", MenuManager.StackPriority.Dialogue);
            UIDialogue ui = (UIDialogue)Prefab(typeof(UIDialogue));
            UIDialogueButton button = (UIDialogueButton)Prefab(typeof(UIDialogueButton));
            Set(button, "m_selectable", EditorDefaults(button.gameObject.AddComponent<UISelectable>()));
            UILabel label = Child<UILabel>(button, "Label");
            label.gameObject.AddComponent<UILocalize>();
            Set(button, "m_label", label);
            Set(ui, "m_buttonPrefab", button);
            // One parent per option, named after it, in the order of options; option data below
            // uses the same order, so option i is placed under parent i.
            Set(ui, "m_buttonParents", options.Select(o => ChildObject(ui, o).transform).ToArray());
            Set(ui, "m_selectableGroup", Group(ui, "Buttons", SelectionCategory.Dialogue));
            Set(dialogue, "m_uiPrefab", ui);
            // Each option's text is a child of the dialogue named after the option.
            Set(dialogue, "m_optionData", options.Select(o => new Dialogue.OptionData { Text = Child<VariableStringComponent>(dialogue, o) }).ToArray());
            return dialogue;
        }

        // A scroll view on its clipping panel.
        static UIScrollView ScrollView(Component parent, string name)
        {
            GameObject go = ChildObject(parent, name);
            EditorDefaults(go.AddComponent<UIPanel>());
            return (UIScrollView)EditorDefaults(go.AddComponent<UIScrollView>());
        }

        static UISelectableGroup Group(Component parent, string name, SelectionCategory category)
        {
            UISelectableGroup group = Child<UISelectableGroup>(parent, name);
            Set(group, "m_selectionCategory", category);
            return group;
        }

        // A button as the editor makes it: a selectable of its group's category, listed in the group.
        static UISelectable Button(UISelectableGroup group, Component parent, string name)
        {
            UISelectable button = Child<UISelectable>(parent, name);
            button.SelectionCategory = SelectionCategory.Main;
            // With a null group the button is made but listed nowhere.
            if (group != null) group.Selectables.Add(button);
            return button;
        }

        public static Component Prefab(Type type)
        {
            GameObject go = new GameObject(type.Name);
            // This needs s_prefabs, which LoaderScene makes, so Prefab works only once the loader
            // scene has loaded.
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

            // The wormhole between the card table and a level: its parts its own children (blank meshes), the camera's
            // attachment with its scroller, the scrolling mesh and the final tween with their own materials; the combat
            // camera (off) that the attachment goes on.
            MeshWormhole wormhole = Child<MeshWormhole>(ui, "Wormhole");
            OwnChildren(wormhole);
            Component Part(string field) => (Component)typeof(MeshWormhole).GetField(field, Fields).GetValue(wormhole);
            GameObject scroller = ChildObject(Part("m_cameraAttach"), "Scroller");
            scroller.AddComponent<MeshRenderer>();
            EditorDefaults(scroller.AddComponent<UVScroller>());
            Part("m_whileScrollMesh").gameObject.AddComponent<MaterialInstanceRef>();
            Component tween = Part("m_finalUVOffsetTween");
            tween.gameObject.AddComponent<MeshRenderer>();
            Set(tween, "m_materialInstanceRef", tween.gameObject.AddComponent<MaterialInstanceRef>());
            foreach (Renderer mesh in wormhole.GetComponentsInChildren<Renderer>(true))
                mesh.sharedMaterial = new Material((Shader)null);
            Animated((AnimatedProp)Part("m_featuredCardProp"));
            Set(ui, "m_wormhole", wormhole);
            Camera combatCamera = ChildObject(ui, "CombatCamera").AddComponent<Camera>();
            // The camera is kept off.
            combatCamera.enabled = false;
            Set(ui, "m_combatCamera", combatCamera);
            Set(ui, "m_actionLights", Child<LightGroup>(ui, "ActionLights"));
            UI3DCardTableParts((UI3D)ui);
            return ui.gameObject;
        }

        // The 3D UI's parts of the card table, each with its own parts: its camera fade, the card zoom, the card choice
        // (above the table, away from the decks its cards are dealt from; its cards laid out by the browser's layout, five
        // a page), the adventure deck builder, the default lights, the darkening overlays and the token focus pivot. The
        // cards the player picks from a choice or a zoom are selectable there.
        static void UI3DCardTableParts(UI3D a_ui)
        {
            OwnParts(a_ui, 4);
            AltCardBrowserLayout browsing = (AltCardBrowserLayout)Prefab(typeof(AltCardBrowserLayout));
            // Five cards a page, and paging sets in at five.
            Set(browsing, "m_pageSize", 5);
            Set(browsing, "m_pageThreshold", 5);
            OwnChildren(browsing);
            Set(a_ui.CardChoice.Container, "m_layoutPrefab", browsing);
            a_ui.CardChoice.transform.position = new Vector3(0f, 1f, 0f);
            Set(a_ui.CardChoice.Container, "m_cardsSelectable", true);
            Set(a_ui.CardZoom.Container, "m_cardsSelectable", true);
        }

        // A prefab's own parts, its base classes' too: each empty serialized GameObject field gets a child, and down
        // a_depth levels each component field a child (a prefab field a prefab) with its own parts (a field of the part's
        // own kind is a link, a singleton is not a part); a label is localised, a trait summary anchored to its card.
        static void OwnParts(Component a_c, int a_depth)
        {
            for (Type t = a_c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    // The operators group as (unserialized and private) or already set or
                    // type-assignable. A field whose type is the part's own type or a base of it
                    // is a link to another part, so it is left empty.
                    if (f.GetCustomAttribute<SerializeField>() == null && !f.IsPublic || f.GetValue(a_c) as UnityEngine.Object != null || ft.IsAssignableFrom(t)) continue;
                    if (ft == typeof(GameObject)) f.SetValue(a_c, ChildObject(a_c, f.Name));
                    else if (ft == typeof(Transform)) f.SetValue(a_c, ChildObject(a_c, f.Name).transform);
                    else if (a_depth > 0 && typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public) == null)
                    {
                        // Fields named ...Prefab get an object under the inactive prefab root,
                        // which never wakes; other fields get an object under a_c.
                        Component part = f.Name.EndsWith("Prefab") ? Prefab(ft) : EditorDefaults(ChildObject(a_c, f.Name).AddComponent(ft));
                        f.SetValue(a_c, part);
                        if (part is UILabel) part.gameObject.AddComponent<UILocalize>();
                        if (part is CardTraitSummary) EditorDefaults(part.gameObject.AddComponent<WorldToScreenAnchor>());
                        OwnParts(part, a_depth - 1);
                    }
                }
        }

        // The game's event hub, a scene singleton that nothing else creates: its value agents on it and, as its Awake
        // reads them, one child per event type.
        static GameObject EventManagerPrefab()
        {
            Component events = Prefab(typeof(Fentera.EventManager));
            foreach (Type type in typeof(Fentera.EventManager).Assembly.GetTypes().Where(t => !t.IsAbstract && !t.ContainsGenericParameters))
            {
                // ValueTypeAgent types go on the hub's own object; each Event type gets a child
                // named after it. Open generic and abstract types are skipped.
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
                    // The customised player it shows: a model a gender, in the default armour.
                    CustomisedModelDisplay display = (CustomisedModelDisplay)typeof(StartScreenController).GetField("m_customisedModelDisplay", Fields).GetValue(start);
                    foreach (string gender in new[] { "male", "female" })
                    {
                        CustomisationModel model = Child<CustomisationModel>(display, gender);
                        Model body = (Model)Prefab(typeof(Model));
                        body.Animator = ChildObject(body, "Animator").AddComponent<Animator>();
                        body.Animator.gameObject.AddComponent<AnimatorEvents>();
                        EditorDefaults(body.gameObject.AddComponent<PlayerSkin>());
                        Set(model, "m_modelPrefab", body);
                        Set(display, "m_" + gender + "Model", model);
                    }
                    Component armour = Prefab(typeof(Armour));
                    Set(armour, "m_maleModelPrefab", "player_armour:male");
                    Set(armour, "m_femaleModelPrefab", "player_armour:female");
                    Set(display, "m_defaultArmour", armour);
                    Set(start, "m_maleGenderSet", "player_gender_male:male");
                    Set(start, "m_femaleGenderSet", "player_gender_female:female");
                    AnimatedProp sequence = (AnimatedProp)typeof(StartScreenController).GetField("m_sequence", Fields).GetValue(start);
                    Animated(sequence);
                    sequence.Animator.runtimeAnimatorController = StartSequenceController();
                    foreach (string logo in new[] { "m_defaultLogo", "m_chineseLogo" })
                    {
                        FieldInfo f = typeof(StartScreenController).GetField(logo, Fields);
                        object value = f.GetValue(start);
                        GameObject container = new GameObject(logo);
                        container.transform.SetParent(go.transform);
                        // The logo value is changed through reflection and written back at the
                        // end, so a struct-typed value keeps its changes.
                        value.GetType().GetField("LogoContainer").SetValue(value, container);
                        // The logo's two shader fades and its colour fade, on the logo's renderer.
                        container.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = logo };
                        value.GetType().GetField("m_logoTween").SetValue(value, EditorDefaults(container.AddComponent<ShaderPropertyTween>()));
                        value.GetType().GetField("m_logoTween2").SetValue(value, EditorDefaults(container.AddComponent<ShaderPropertyTween>()));
                        MaterialColourTween colour = (MaterialColourTween)EditorDefaults(container.AddComponent<MaterialColourTween>());
                        Set(colour, "m_materialInstanceRef", container.AddComponent<MaterialInstanceRef>());
                        value.GetType().GetField("m_logoTween3").SetValue(value, colour);
                        f.SetValue(start, value);
                    }
                }
                SoundManager sound = go.GetComponent<SoundManager>();
                if (sound != null)
                {
                    // One channel per SoundChannel.Type member, each at its serialized defaults.
                    SoundChannel[] channels = ((SoundChannel.Type[])Enum.GetValues(typeof(SoundChannel.Type))).Select(t =>
                    {
                        SoundChannel channel = (SoundChannel)Defaults(new SoundChannel());
                        Set(channel, "m_type", t);
                        return channel;
                    }).ToArray();
                    Set(sound, "m_channels", channels);
                    Set(sound, "m_mixer", new UnityEngine.Audio.AudioMixer { name = "Master" });
                }
                // The music's two channels, which it fades across, each a sound group with its source.
                MusicManager music = go.GetComponent<MusicManager>();
                if (music != null)
                    Set(music, "m_channels", new[] { "A", "B" }.Select(name =>
                    {
                        SoundGroup channel = Child<SoundGroup>(music, name);
                        Set(channel, "m_instances", new[] { Child<AudioSource>(channel, "Source") });
                        return channel;
                    }).ToArray());
                // The card table scene (the home one), loaded by name: the scene stand-in loads it empty.
                CardTableLoader tables = go.GetComponent<CardTableLoader>();
                if (tables != null)
                {
                    Scene table = SceneAsset("card_table", "scenes:card_table.unity");
                    Set(tables, "m_cardTableScenes", new[] { new CardTableLoader.CardTableSceneDef { SceneType = CardTableLoader.CardTableSceneType.Default, Scene = table } });
                }
                // The card manager's templates, borders, effect sets and rarity appearances sit beside it; its high score
                // traits link to theirs; its dealer's mark and container effects are assets (blank).
                CardManager cards = go.GetComponent<CardManager>();
                if (cards != null)
                {
                    // These ids match the traits Content adds to the asset library.
                    cards.HighScoreCardTrait.TraitLink.m_id = "trait_high_score";
                    cards.HighScoreShortCardTrait.TraitLink.m_id = "trait_high_score_short";
                    foreach (Type part in new[] { typeof(CardManagerTemplates), typeof(CardManagerBorders), typeof(CardManagerEffectSets) })
                        EditorDefaults(go.AddComponent(part));
                    Set(cards, "m_rarityAppearances", EditorDefaults(go.AddComponent<CardManagerRarityAppearances>()));
                    s_dealerMark = ScriptableObject.CreateInstance<CardMark>();
                    s_dealerMark.name = "card_mark_dealer";
                    Set(s_dealerMark, "m_id", s_dealerMark.name);
                    Set(s_dealerMark, "m_assetGuid", s_dealerMark.name);
                    Set(cards, "m_dealerCardMark", s_dealerMark);
                    Set(cards, "m_containerEffectConfig", ScriptableObject.CreateInstance<CardContainerEffectConfig>());
                    CardTemplatesAndChances(cards);
                }
                // The UI manager's table of the bindings' sprites and labels (art: none listed).
                UIManager ui = go.GetComponent<UIManager>();
                if (ui != null) Set(ui, "m_inputBinding", Child<UIInputBinding>(ui, "InputBinding"));
                // Its string library, of the UI's own texts, beside it.
                if (ui != null) UIStringLibrary(ui);
                TokenManager tokens = go.GetComponent<TokenManager>();
                if (tokens != null) TokenParts(tokens);
                MenuManager menus = go.GetComponent<MenuManager>();
                if (menus != null)
                {
                    MenuStacks(menus);
                    Set(menus, "m_loadSpinner", Child<Transition>(menus, "LoadSpinner"));
                    Set(menus, "m_pauseMenuManager", PauseMenuParts(menus));
                    EndRunParts(menus);
                    CardTableMenus(menus);
                }
            }
        }

        // The token manager's parts: its activation menu and music, its card containers (where the challenge card, a bet
        // encounter or equipment stands) laid out by a plain layout, the challenge's gold and silver nodes and the node
        // prefab, each a model whose animator plays a state a parameter that the code sets, back to idle.
        static void TokenParts(TokenManager tokens)
        {
            Menu menu = MenuObject("TokenActivation");
            menu.transform.SetParent(tokens.transform);
            Set(tokens, "m_activationMenu", menu);
            TokenNode prefab = (TokenNode)Prefab(typeof(TokenNode));
            Set(tokens, "m_nodePrefab", prefab);
            OwnChildren(tokens);
            Layouts(tokens);
            RuntimeAnimatorController controller = new RuntimeAnimatorController { name = "TokenNode" };
            foreach (string state in new[] { "idle", "float", "table", "hover", "transfer", "vanish" })
                controller.AddState(new AnimationClip { name = state, length = 0.5f }, state, state == "idle" ? null : "idle");
            // The node prefab sits under the prefab root, not under tokens, so it is added to the
            // children by hand.
            foreach (TokenNode node in tokens.GetComponentsInChildren<TokenNode>(true).Append(prefab))
            {
                Animated(node);
                node.Animator.runtimeAnimatorController = controller;
            }
        }

        // The card table's menus that the menu manager names (the map and its view, the encounter, the minigames', the
        // deck builder's, the intro's...), blank, under it.
        static void CardTableMenus(MenuManager a_menus)
        {
            // Only the manager's own Menu fields still empty are filled. The score menu was set
            // earlier by EndRunParts, so it is kept. Names drop "m_": "m_mapMenu" gives "mapMenu".
            foreach (FieldInfo f in typeof(MenuManager).GetFields(Fields | BindingFlags.DeclaredOnly).Where(f => f.FieldType == typeof(Menu) && f.GetValue(a_menus) as Menu == null))
            {
                Menu menu = MenuObject(f.Name.Substring(2));
                menu.transform.SetParent(a_menus.transform);
                f.SetValue(a_menus, menu);
            }
        }

        // The card manager's templates, every kind of card drawn with one blank template, and its chance card prefabs, a
        // success and a failure.
        static void CardTemplatesAndChances(CardManager a_cards)
        {
            CardTemplate template = CardTemplatePrefab();
            CardManagerTemplates templates = a_cards.GetComponent<CardManagerTemplates>();
            // Every field whose type has a Template field gets the one blank template. Each value
            // is read, changed and written back, so struct-typed fields keep the change.
            foreach (FieldInfo f in typeof(CardManagerTemplates).GetFields(Fields | BindingFlags.DeclaredOnly).Where(f => f.FieldType.GetField("Template") != null))
            {
                object definition = f.GetValue(templates);
                f.FieldType.GetField("Template").SetValue(definition, template);
                f.SetValue(templates, definition);
            }
            // s_chanceCards is kept for Content, which adds these same cards to the asset library.
            Set(a_cards, "m_chanceCardPrefabs", s_chanceCards = new[] { ChanceType.Success, ChanceType.Failure }.Select(chance =>
            {
                ChanceCard card = (ChanceCard)Prefab(typeof(ChanceCard));
                card.name = "chance_" + chance.ToString().ToLower();
                Identify(card, "m_cardData", card.name);
                Set(card, "m_assetGuid", card.name);
                Set(card, "m_chanceType", chance);
                EditorDefaults(card.gameObject.AddComponent<LocalStringLibrary>());
                EditorDefaults(card.gameObject.AddComponent<MotionController>());
                return card;
            }).ToArray());
        }

        // A card template, blank: an animated model, on a panel, with a collider of a card's size.
        public static CardTemplate CardTemplatePrefab()
        {
            CardTemplate template = (CardTemplate)Prefab(typeof(CardTemplate));
            AnimatedProp prop = (AnimatedProp)EditorDefaults(template.gameObject.AddComponent<AnimatedProp>());
            Animated(prop);
            Set(template, "m_animatedProp", prop);
            EditorDefaults(template.gameObject.AddComponent<UIPanel>());
            // A card's size: 1 wide, 0.01 thick, 1.5 long.
            template.gameObject.AddComponent<BoxCollider>().size = new Vector3(1f, 0.01f, 1.5f);
            // on a kinematic body, which triggers meet
            template.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            return template;
        }

        // A menu manager's stacks, one a priority.
        static void MenuStacks(MenuManager menus)
        {
            foreach (MenuManager.StackPriority priority in Enum.GetValues(typeof(MenuManager.StackPriority)))
            {
                // Each stack is named after its priority, e.g. the Dialogue priority gives
                // "DialogueStack".
                MenuStack stack = Child<MenuStack>(menus, priority + "Stack");
                Set(stack, "m_priority", priority);
                menus.MenuStacks.Add(stack);
            }
        }

        // A scene asset, which names its scene by reference (bundle:asset); the scene stand-in loads it by name, empty.
        public static Scene SceneAsset(string name, string reference)
        {
            Scene scene = ScriptableObject.CreateInstance<Scene>();
            scene.name = name;
            Set(scene, "m_sceneReference", reference);
            return scene;
        }

        // The states' menus, each under its state and saved inactive, one a name (GameState_Level_In's play menu is
        // GameState_Level_Play's, GameState_Level_Out's end-run menus GameState_Post's), an end-run menu with its title and
        // subtitle; GameState_Post's black background and bleed transitions and its card table discard (its trigger, its
        // orbit and point controllers, its containers laid out by a plain layout). The challenge map's and the campfire's
        // menus are their scenes' (the card table's).
        static void StateMenus(List<GameState> states)
        {
            Dictionary<string, Component> menus = new Dictionary<string, Component>();
            foreach (GameState state in states)
                foreach (FieldInfo f in state.GetType().GetFields(Fields | BindingFlags.DeclaredOnly))
                {
                    // Only fields marked SerializeField are considered, and ones already set are
                    // kept. The two named menus are left empty.
                    if (f.GetCustomAttribute<SerializeField>() == null || f.GetValue(state) as UnityEngine.Object != null
                        || f.Name == "m_challengeMapMenu" || f.Name == "m_customisationMenu") continue;
                    if (f.FieldType != typeof(Menu) && f.FieldType != typeof(EndRunMenu)) continue;
                    // Menus are shared by field name. The first state in the list that has a given
                    // field names the menu, and later states with the same field get that same
                    // object.
                    if (!menus.TryGetValue(f.Name, out Component m))
                    {
                        Menu menu = MenuObject(state.GetType().Name.Replace("GameState_", "") + f.Name.Substring(2));
                        menu.transform.SetParent(state.transform);
                        m = menu;
                        if (f.FieldType == typeof(EndRunMenu))
                        {
                            m = EditorDefaults(menu.gameObject.AddComponent<EndRunMenu>());
                            Set(m, "m_menu", menu);
                            foreach (string label in new[] { "m_titleLabel", "m_subtitleLabel" })
                                Set(m, label, Child<UILocalize>(menu, label).gameObject.AddComponent<UILabel>());
                        }
                        menus[f.Name] = m;
                    }
                    f.SetValue(state, m);
                }
            GameState post = states.First(s => s is GameState_Post);
            OwnChildren(post);
            CardTableDiscard discard = (CardTableDiscard)typeof(GameState_Post).GetField("m_cardTableDiscard", Fields).GetValue(post);
            OwnChildren(discard);
            // its orbit draws the cards onto its ring in a few seconds; its collider a trigger, a box on the ring (the orbit
            // force's radius about it), which the cards (children of its containers, each on a body of its own) pass
            Fentera.Particles.Forces.CardParticleOrbitForce orbit = (Fentera.Particles.Forces.CardParticleOrbitForce)typeof(CardTableDiscard).GetField("m_orbitForce", Fields).GetValue(discard);
            // The orbit's pull is set to 30.
            orbit.OrbitTightness = 30f;
            BoxCollider trigger = discard.gameObject.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            // The trigger's centre sits on the ring, the orbit's radius out along x, in a 2 by 2
            // by 2 box.
            trigger.center = new Vector3(orbit.Radius, 0f, 0f);
            trigger.size = new Vector3(2f, 2f, 2f);
            Set(discard, "m_collider", trigger);
            foreach (string controller in new[] { "m_orbitController", "m_pointController" })
                OwnChildren((Component)typeof(CardTableDiscard).GetField(controller, Fields).GetValue(discard));
            Layouts(discard);
        }

        // Every card container under a_root laid out by a plain layout prefab.
        public static void Layouts(Component a_root)
        {
            Component layout = Prefab(typeof(CardContainerLayout));
            foreach (CardContainer container in a_root.GetComponentsInChildren<CardContainer>(true))
                Set(container, "m_layoutPrefab", layout);
        }

        // A limit layout prefab, laid out by its model.
        public static LimitCardContainerLayout LimitLayout()
        {
            LimitCardContainerLayout layout = (LimitCardContainerLayout)Prefab(typeof(LimitCardContainerLayout));
            CardContainerLayoutModel model = Child<CardContainerLayoutModel>(layout, "Model");
            OwnChildren(model);
            Set(layout, "m_layoutModel", model);
            return layout;
        }

        // The run's ends' parts under their states' menus: the end credits' and their attract's continue button, each
        // in its group (the attract's shown by its transition), the credits' controls (no selectable of their own: they
        // scroll once shown, after 2 seconds, half a pixel a frame at 60 frames a second, until their list under the
        // scroll view has gone by) and music; the attract's music, its card controller (a container laid out by a plain
        // limit layout) and its screen with its button; the demo end's continue button, in the group beside the state.
        static void RunEndStateParts(List<GameState> states)
        {
            GameState credits = states.First(s => s is GameState_EndCredits);
            foreach ((string menu, string group, string button) in new[] { ("m_creditsMenu", "m_creditSelectGroup", "m_creditSelectable"), ("m_attractCreditsMenu", "m_attractSelectGroup", "m_attractSelectable") })
            {
                UISelectableGroup continues = Group((Menu)typeof(GameState_EndCredits).GetField(menu, Fields).GetValue(credits), "Continue", SelectionCategory.Main);
                // The one Continue button is both the group's default and its only member.
                continues.Selectables.Add(continues.DefaultSelectable = Child<UISelectable>(continues, "Continue"));
                Set(credits, group, continues);
                Set(credits, button, continues.DefaultSelectable);
            }
            EditorDefaults(((Component)typeof(GameState_EndCredits).GetField("m_attractSelectable", Fields).GetValue(credits)).gameObject.AddComponent<Transition>());
            CreditsControls controls = Child<CreditsControls>((Menu)typeof(GameState_EndCredits).GetField("m_creditsMenu", Fields).GetValue(credits), "Controls");
            Set(controls, "m_contents", ChildObject(controls, "Contents").transform);
            UIScrollView scroll = ScrollView(controls, "Scroll");
            Set(controls, "m_scrollView", scroll);
            Set(controls, "m_autoScrollDelay", 2f);
            Set(controls, "m_autoScrollSpeed", 0.5f);
            Set(credits, "m_creditsControls", controls);
            CreditsParts(controls, scroll);
            // The list is moved under the scroll view so it moves and clips with it.
            controls.GetComponentInChildren<CreditsList>(true).transform.SetParent(scroll.transform);
            Set(credits, "m_music", Child<SoundSet>(credits, "Music"));

            GameState attract = states.First(s => s is GameState_Attract);
            Set(attract, "m_music", Child<SoundSet>(attract, "Music"));
            AttractCardContainerController cards = Child<AttractCardContainerController>(attract, "Cards");
            CardContainer container = Child<CardContainer>(cards, "Container");
            Set(container, "m_layoutPrefab", LimitLayout());
            Set(cards, "m_container", container);
            Set(cards, "m_cardParticleWorld", Child<Fentera.Particles.CardParticleWorld>(cards, "Particles"));
            Set(attract, "m_cardController", cards);
            AttractScreen screen = Child<AttractScreen>((Menu)typeof(GameState_Attract).GetField("m_attractMenu", Fields).GetValue(attract), "Screen");
            Set(screen, "m_cardController", cards);
            OwnChildren(screen);
            ((UISelectableGroup)EditorDefaults(screen.gameObject.AddComponent<UISelectableGroup>())).Selectables.Add(screen.Selectable);
            Set(attract, "m_attractScreen", screen);

            GameState demoEnd = states.First(s => s is GameState_DemoEnd);
            UISelectableGroup demoGroup = (UISelectableGroup)EditorDefaults(demoEnd.gameObject.AddComponent<UISelectableGroup>());
            Set(demoGroup, "m_selectionCategory", SelectionCategory.Menu);
            demoGroup.Selectables.Add(demoGroup.DefaultSelectable = Child<UISelectable>(demoGroup, "Continue"));
        }

        // The first commit's credits on a_owner (the pause menu's credits contents, the end credits' controls), clipped by
        // a_scrollView's panel: one list with its label, title and colours, its data an asset in its plainest form (a
        // position and a name; a name with the nickname variant that the good ending shows).
        static void CreditsParts(Component a_owner, UIScrollView a_scrollView)
        {
            Credits credits = (Credits)EditorDefaults(a_owner.gameObject.AddComponent<Credits>());
            CreditsList list = Child<CreditsList>(credits, "List");
            OwnChildren(list);
            CreditsData data = ScriptableObject.CreateInstance<CreditsData>();
            data.Title = new StringLink();
            data.TitleString = "Credits";
            data.Entries = new[] { new CreditsData.Entry { Position = "Design", Name = "Ann Example" }, new CreditsData.Entry { Name = "Bob Example", NicknameVariant = "Bob 'the Bold' Example" } };
            list.CreditsData = data;
            Set(list, "m_positionColor", new Color(1f, 0.8f, 0.4f));
            Set(list, "m_nameColor", Color.white);
            Set(credits, "m_creditsLists", new[] { list });
            Set(credits, "m_clippingPanel", a_scrollView.GetComponent<UIPanel>());
        }

        // The UI manager's string library, on its prefab; it nests the traits' library.
        static LocalStringLibrary UIStringLibrary(UIManager a_ui)
        {
            // An existing library is returned, so Wire's UIManager pass and the menu manager's
            // callers share one library, whichever reaches the prefab first.
            LocalStringLibrary strings = a_ui.GetComponent<LocalStringLibrary>();
            if (strings != null) return strings;
            strings = StringLibrary<LocalStringLibrary>(a_ui);
            Set(a_ui, "m_stringLibrary", strings);
            return strings;
        }

        // A string library added beside a_owner, its locales made as the editor makes them on adding it.
        static T StringLibrary<T>(Component a_owner) where T : StringLibrary
        {
            T strings = a_owner.gameObject.AddComponent<T>();
            // Reset is invoked as the editor does when the component is added; EditorDefaults then
            // fills whatever Reset left null.
            typeof(StringLibrary).GetMethod("Reset", Fields).Invoke(strings, null);
            return (T)EditorDefaults(strings);
        }

        // The end of a run's menus: the end-run menu manager and the score menu, its display: its dialog's buttons (a
        // close and a restart left of it, the close its default), a row a category that a run scores (Total and Special
        // aside: its title, a string of the UI manager's library named in the display data, its icon, its tallies and
        // scores), blank totals.
        static void EndRunParts(MenuManager menus)
        {
            Set(menus, "m_endRunMenuManager", Child<EndRunMenuManager>(menus, "EndRunMenuManager"));
            Menu scoreMenu = MenuObject("ScoreMenu");
            scoreMenu.transform.SetParent(menus.transform);
            UIScoreDisplay scores = Child<UIScoreDisplay>(scoreMenu, "Display");
            UISelectableGroup buttons = Group(scores, "Buttons", SelectionCategory.Dialogue);
            UISelectable close = buttons.DefaultSelectable = Button(buttons, scores, "ScoresClose");
            // Close's left leads to restart and restart's right back to close.
            UISelectable restart = close.selectOnLeft = Button(buttons, scores, "ScoresRestart");
            restart.selectOnRight = close;
            Set(scores, "m_restartButton", restart.gameObject);
            Set(scores, "m_selectableGroup", buttons);
            // Enum.GetValues repeats a value once per alias name, so Distinct keeps one row per
            // value. Total and Special get no row.
            ScoreCategoryEnum[] categories = Enum.GetValues(typeof(ScoreCategoryEnum)).Cast<ScoreCategoryEnum>().Distinct()
                .Where(c => c != ScoreCategoryEnum.Total && c != ScoreCategoryEnum.Special).ToArray();
            ScoreDisplayData display = ScriptableObject.CreateInstance<ScoreDisplayData>();
            display.ScoreItemData = categories.Select(c => new ScoreDisplayData.ScoreDisplayItemData { Type = c, Display = new ScoreDisplayData.DisplayData { Title = new StringLink() } }).ToArray();
            // Prefabs are appended under one root that outlives restarts, so the last UIManager
            // found is the one this build made.
            LocalStringLibrary strings = UIStringLibrary(s_prefabs.GetComponentsInChildren<UIManager>(true).Last());
            foreach (ScoreDisplayData.ScoreDisplayItemData item in display.ScoreItemData)
                strings.AddKey("score_" + item.Type, item.Display.Title, item.Type.ToString());
            Set(scores, "m_displayData", display);
            Set(scores, "m_rows", categories.Select(c =>
            {
                UIScoreDisplayRow row = Child<UIScoreDisplayRow>(scores, "Row" + c);
                Set(row, "m_rowTitleLabel", Child<UILocalize>(row, "Title").GetComponent<UILabel>());
                OwnChildren(row);
                return row;
            }).ToArray());
            OwnChildren(scores);
            foreach (UIScoreDisplayDiff diff in scores.GetComponentsInChildren<UIScoreDisplayDiff>(true))
                OwnChildren(diff);
            Set(menus, "m_scoreMenu", scoreMenu);
        }

        // GameState_Level_In's parts: its skip button, the default of the group beside the state; its card flight paths
        // (assets at their defaults); the wormhole's intro camera (a prefab, blank); the showcase (under its menu, on its
        // panel) with its continue hint's sprites and label.
        static void LevelInParts(GameState_Level_In a_levelIn)
        {
            UISelectableGroup group = (UISelectableGroup)EditorDefaults(a_levelIn.gameObject.AddComponent<UISelectableGroup>());
            group.DefaultSelectable = Button(group, a_levelIn, "Skip");
            Set(a_levelIn, "m_skipObject", group.DefaultSelectable.transform);
            foreach (FieldInfo f in typeof(GameState_Level_In).GetFields(Fields).Where(p => p.FieldType == typeof(FlightPath)))
                f.SetValue(a_levelIn, ScriptableObject.CreateInstance<FlightPath>());
            GameState_Level_In.IntroCamData cameras = (GameState_Level_In.IntroCamData)typeof(GameState_Level_In).GetField("m_introCameras", Fields).GetValue(a_levelIn);
            cameras.wormholeNormal = (AnimatedCamera)Prefab(typeof(AnimatedCamera));
            Menu menu = (Menu)typeof(GameState_Level_In).GetField("m_showcaseMenu", Fields).GetValue(a_levelIn);
            UIShowcase showcase = Child<UIShowcase>(menu, "Showcase");
            EditorDefaults(showcase.gameObject.AddComponent<UIPanel>());
            OwnChildren(showcase);
            OwnChildren((InputHintButton)typeof(UIShowcase).GetField("m_continue", Fields).GetValue(showcase));
            Set(a_levelIn, "m_uiShowcase", showcase);
        }

        // The 2D UI's combat HUD (blank): its transition, timer and floating health bars' container, and the floating
        // health bar prefab, its bar a fading panel with its sprites.
        static CombatHUD CombatHudParts(UI2D a_ui2D)
        {
            CombatHUD hud = Child<CombatHUD>(a_ui2D, "CombatHUD");
            FloatingHealthBar bar = (FloatingHealthBar)Prefab(typeof(FloatingHealthBar));
            OwnChildren(bar);
            EditorDefaults(((Component)typeof(FloatingHealthBar).GetField("m_barPanel", Fields).GetValue(bar)).gameObject.AddComponent<UIPanel>());
            Set(hud, "m_floatingHealthBarPrefab", bar);
            OwnChildren(hud);
            return hud;
        }

        // The pause menu (the start screen's Settings opens it at its settings), on the secondary stack, its groups the
        // menus' selection's: its buttons, and its settings page with a button a section (the prefab's copies, in the
        // page's grid) and the section's controls (a prefab a kind of setting) in the contents' scroll view.
        static PauseMenuManager PauseMenuParts(MenuManager menus)
        {
            PauseMenuManager manager = Child<PauseMenuManager>(menus, "PauseMenuManager");
            Menu menu = MenuObject("PauseMenu");
            menu.transform.SetParent(manager.transform);
            Set(menu, "m_priority", MenuManager.StackPriority.Secondary);
            PauseMenu pause = (PauseMenu)EditorDefaults(menu.gameObject.AddComponent<PauseMenu>());
            Set(pause, "m_menu", menu);
            Set(manager, "m_pauseMenu", pause);
            UISelectableGroup buttons = Group(pause, "Buttons", SelectionCategory.Menu);
            Set(pause, "m_selectableGroup", buttons);
            Set(pause, "m_scrollView", ScrollView(pause, "ScrollView"));
            Set(pause, "m_pauseSubLabel", Child<UILocalize>(pause, "SubLabel").GetComponent<UILabel>());
            PauseMenuSettingsSubMenu settings = Child<PauseMenuSettingsSubMenu>(pause, "SettingsPage");
            // The page is saved inactive.
            settings.gameObject.SetActive(false);
            Set(pause, "m_settingsSubMenu", settings);
            OwnChildren(pause);
            // Selectables already under the pause menu get a UIButton and join its buttons group.
            // The settings page's own parts come from OwnChildren later, so they are not in this
            // group.
            foreach (UISelectable button in pause.GetComponentsInChildren<UISelectable>(true))
            {
                button.gameObject.AddComponent<UIButton>();
                buttons.Selectables.Add(button);
            }
            // Its credits in their contents, clipped by the menu's scroll view, and their subheading, a string of the UI
            // manager's library.
            CreditsParts((Component)typeof(PauseMenu).GetField("m_creditsMenuContents", Fields).GetValue(pause), (UIScrollView)typeof(PauseMenu).GetField("m_scrollView", Fields).GetValue(pause));
            UIStringLibrary(s_prefabs.GetComponentsInChildren<UIManager>(true).Last()).AddKey("pause_credits", (StringLink)typeof(PauseMenu).GetField("m_creditsSubHeading", Fields).GetValue(pause), "Credits");

            UISelectableGroup page = Group(settings, "Selectables", SelectionCategory.Menu);
            Set(settings, "m_selectableGroup", page);
            UISelectableGroup sections = Group(page, "Sections", SelectionCategory.Menu);
            Set(settings, "m_gridSelectableGroup", sections);
            SpriteLabelButton section = (SpriteLabelButton)Prefab(typeof(SpriteLabelButton));
            section.name = "Section";
            OwnChildren(section);
            section.TitleLabel.gameObject.AddComponent<UILocalize>();
            Set(settings, "m_buttonPrefab", section);
            Set(settings, "m_grid", Child<UIGrid>(settings, "Grid"));
            PauseMenuSettingsContents contents = Child<PauseMenuSettingsContents>(settings, "Contents");
            UISelectableGroup controls = Group(page, "Controls", SelectionCategory.Menu);
            // The page's group nests the section group and the control group.
            page.Groups.AddRange(new[] { sections, controls });
            Set(contents, "m_selectableGroup", controls);
            UIScrollView scroll = ScrollView(contents, "ScrollView");
            scroll.verticalScrollBar = Child<UIProgressBar>(scroll, "ScrollBar");
            scroll.verticalScrollBar.gameObject.AddComponent<UISelectable>();
            Set(contents, "m_scrollView", scroll);
            foreach ((string field, Type kind) in new[] { ("m_enumFieldControlPrefab", typeof(EnumControl)), ("m_toggleFieldControlPrefab", typeof(ToggleControl)),
                ("m_sliderControlPrefab", typeof(SliderControl)), ("m_buttonControlPrefab", typeof(ButtonControl)), ("m_userInputControlPrefab", typeof(UserInputControl)) })
            {
                Component control = Prefab(kind);
                // The object drops "Control" from its type name: EnumControl gives "Enum",
                // UserInputControl gives "UserInput".
                control.name = kind.Name.Replace("Control", "");
                Set(control, "m_fieldLabel", Child<UILocalize>(control, "Label"));
                Set(control, "m_descriptionLabel", Child<UILocalize>(control, "Description"));
                OwnChildren(control);
                // Its arrows, buttons of their own.
                foreach (UISelectable arrow in control.GetComponentsInChildren<UISelectable>(true).Where(a => a.gameObject != control.gameObject))
                {
                    arrow.gameObject.AddComponent<BoxCollider>();
                    arrow.gameObject.AddComponent<UIButton>();
                }
                // An input row's two binding displays: a container each, with the pad's and the keys' sprite and label.
                foreach (string display in control is UserInputControl ? new[] { "m_primaryBindingDisplay", "m_secondaryBindingDisplay" } : new string[0])
                {
                    Transform box = ChildObject(control, display).transform;
                    Set(control, display, new UserInputControl.BindingDisplay { Container = box.gameObject, ControllerButtonSprite = Child<UISprite>(box, "ControllerButtonSprite"),
                        ControllerButtonLabel = Child<UILabel>(box, "ControllerButtonLabel"), KMButtonSprite = Child<UISprite>(box, "KMButtonSprite"), KMButtonLabel = Child<UILabel>(box, "KMButtonLabel") });
                }
                Set(contents, field, control);
            }
            Set(settings, "m_menuContents", contents);
            OwnChildren(settings);
            // The pause menu stops the game while up, and fades out before its forfeit runs; forfeit and quit ask first.
            Set(menu, "m_pauseOnOpen", true);
            Child<Transition>(menu, "Fade");
            Set(pause, "m_forfeitErrorDialoguePrefab", DialoguePrefab("ForfeitError", "Ok"));
            Set(pause, "m_forfeitPromptDialoguePrefab", DialoguePrefab("ForfeitPrompt", "Yes", "No"));
            Set(pause, "m_quitDialoguePrefab", DialoguePrefab("Quit", "Yes", "No"));
            return manager;
        }

        // The start sequence's controller: a state a StartScreenController.StartSequence, entered by its own trigger
        // (AnimatedProp sets the state's name), holding at its end, with the one event that
        // StartScreenController.OnAnimationEvent waits on in it; StartScreen_Loading, the default state, sends none.
        static RuntimeAnimatorController StartSequenceController()
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController { name = "StartSequence" };
            // Indexed by each member's underlying value, so this needs one entry per value of
            // StartSequence. Value 0 (the default state) sends no event.
            string[] events = { null, "ready", "done", "ready", "done", "display_load", "done", "ready", "done", "display_dlc" };
            foreach (StartScreenController.StartSequence state in Enum.GetValues(typeof(StartScreenController.StartSequence)))
            {
                AnimationClip clip = new AnimationClip { name = state.ToString(), length = 1f };
                if (events[(int)state] != null)
                    clip.AddEvent(new AnimationEvent { functionName = "OnEvent", stringParameter = events[(int)state], time = clip.length });
                controller.AddState(clip, clip.name);
            }
            return controller;
        }

        // A prefab's references to its own parts: each empty serialized GameObject or component field gets a child.
        public static void OwnChildren(Component c)
        {
            // Only the type's own declared fields are filled; base classes' fields are OwnParts'
            // job. Fields of abstract component types stay empty.
            foreach (FieldInfo f in c.GetType().GetFields(Fields | BindingFlags.DeclaredOnly))
            {
                if (f.GetCustomAttribute<SerializeField>() == null && !f.IsPublic || f.GetValue(c) as UnityEngine.Object != null) continue;
                if (f.FieldType == typeof(GameObject)) f.SetValue(c, ChildObject(c, f.Name));
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                {
                    GameObject go = ChildObject(c, f.Name);
                    // A GameObject already carries its Transform, so a Transform field takes the
                    // child's own one instead of adding a second.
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
            // With no parent the menu lands at the root of the active scene, which SceneLoaded has
            // set to the scene being built.
            go.SetActive(false);
            return (Menu)EditorDefaults(go.AddComponent<Menu>());
        }

        public static void Set(object target, string field, object value)
        {
            // GetFields on a derived type does not return private fields declared in a base class,
            // so each level is searched with DeclaredOnly. The first level that declares the name
            // gets the value.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
                if (f == null) continue;
                f.SetValue(target, value);
                return;
            }
            // A field name that matches no level throws here, so a renamed serialized field stops
            // the build rather than being skipped.
            throw new MissingFieldException(target.GetType().Name, field);
        }

        // As the editor serializes a new component: arrays and lists empty, strings empty, serializable classes built.
        public static Component EditorDefaults(Component c)
        {
            return (Component)Defaults(c);
        }

        public static object Defaults(object c)
        {
            // The walk stops at MonoBehaviour so the engine's own fields are never touched. For a
            // plain object it runs up to object.
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
                {
                    if (f.IsStatic || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    Type ft = f.FieldType;
                    // A serializable struct's own fields are built the same way.
                    if (ft.IsValueType && ft.IsDefined(typeof(SerializableAttribute), false) && !ft.IsPrimitive && !ft.IsEnum && ft.Assembly != typeof(Vector3).Assembly)
                        f.SetValue(c, Defaults(f.GetValue(c)));
                    // Fields that already hold a value keep it, so field initializers and values
                    // set earlier stand.
                    if (f.GetValue(c) != null) continue;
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
