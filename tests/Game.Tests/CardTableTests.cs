extern alias GameLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;
using TheGame = GameLib::Game;

namespace Game.Tests
{
    // The card table scene as the editor would have it: only the objects and content its jobs look up, built
    // under an inactive root that wakes once every field is set.
    public static class CardTableScene
    {
        /// <summary>
        /// This is the inactive root every card table part is built under. It wakes only at the end
        /// of Build.
        /// </summary>
        static GameObject s_root;
        /// <summary>
        /// Prefabs are kept under this root, which is never activated, so they never wake by
        /// themselves.
        /// </summary>
        static GameObject s_prefabs;
        /// <summary>
        /// This holds every part Add&lt;T&gt; made. Fill searches it when FindObjectOfType finds no
        /// singleton, and Build clears it before each table.
        /// </summary>
        static List<Component> s_singletons = new List<Component>();

        /// <summary>
        /// DeclaredOnly is used because Fill walks the base classes itself. Without it, inherited
        /// public fields would come up again at each level.
        /// </summary>
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static T Add<T>(string a_name = null) where T : Component
        {
            // Parts made here get their own part fields filled four levels deep.
            T c = (T)Add(typeof(T), s_root.transform, a_name ?? typeof(T).Name, 4);
            s_singletons.Add(c);
            return c;
        }

        // A scene singleton: the one the first scene has, else the card table's own.
        public static T Scene<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectOfType<T>() ?? Add<T>();
        }

        // A part beside another on its object, as the parts found with GetComponent are.
        public static T On<T>(Component a_host) where T : Component
        {
            T c = (T)Boot.EditorDefaults(a_host.gameObject.AddComponent<T>());
            Fill(c, 3);
            return c;
        }

        static Component Add(Type a_type, Transform a_parent, string a_name, int a_depth)
        {
            GameObject go = Boot.ChildObject(a_parent, a_name);
            Component c = Boot.EditorDefaults(go.AddComponent(a_type));
            // These kinds get the part kept beside them on their object before their fields are
            // filled.
            if (c is Animator) go.AddComponent<AnimatorEvents>();
            if (c is UILabel) Boot.EditorDefaults(go.AddComponent<UILocalize>());
            if (c is CardTraitSummary) Boot.EditorDefaults(go.AddComponent<WorldToScreenAnchor>());
            Fill(c, a_depth);
            return c;
        }

        // The editor's references to a prefab's own parts, its base classes' too: each empty serialized GameObject
        // or component field gets a child (a prefab field an inactive prefab), a scene singleton is referenced, a data
        // asset is made at its defaults.
        static void Fill(Component a_c, int a_depth)
        {
            Fill(a_c, a_c, a_depth);
        }

        // The fields of the part, or of a serializable class inside it (its children the part's).
        public static void Fill(object a_target, Component a_c, int a_depth)
        {
            // The walk stops at MonoBehaviour, so Unity's own fields are never filled.
            for (Type t = a_target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    // Only what Unity serializes is filled: instance fields that are public or
                    // carry SerializeField (&& binds before ||).
                    if (f.IsStatic || f.GetCustomAttribute<SerializeField>() == null && !f.IsPublic) continue;
                    // A field already holding an object keeps it, so whatever EditorDefaults or an
                    // earlier Set gave stays. Callers rely on this by setting such fields before
                    // calling Fill.
                    object value = f.GetValue(a_target);
                    Type ft = f.FieldType;
                    // a reference to another of its own kind (a proxy, a neighbour) is a link, not a part
                    if (value as UnityEngine.Object != null || ft.IsAssignableFrom(t)) continue;
                    // a group's default is one it holds, given by the game or the scene (none here)
                    if (a_target is UISelectableGroup && f.Name == "m_defaultSelectable") continue;
                    // GameObject and Transform fields get a new child named after the field.
                    // Concrete asset types are made at their defaults; abstract ones are skipped
                    // because CreateInstance cannot make them. Component fields are made only
                    // while a_depth is above 0, and each one is filled with one less, so at 0 they
                    // stay empty.
                    if (ft == typeof(GameObject)) f.SetValue(a_target, Boot.ChildObject(a_c, f.Name));
                    else if (ft == typeof(Transform)) f.SetValue(a_target, Boot.ChildObject(a_c, f.Name).transform);
                    else if (ft.IsSubclassOf(typeof(ScriptableObject)) && !ft.IsAbstract) f.SetValue(a_target, ScriptableObject.CreateInstance(ft));
                    else if (a_depth > 0 && typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                    {
                        // A type with a public static Instance is treated as a singleton. It is
                        // linked when one exists and never made here, so the field stays empty
                        // when none is found.
                        if (ft.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public) != null)
                        {
                            UnityEngine.Object single = UnityEngine.Object.FindObjectOfType(ft) ?? s_singletons.Find(ft.IsInstanceOfType);
                            if (single != null) f.SetValue(a_target, single);
                            continue;
                        }
                        // A field named ...Prefab gets its part under the inactive prefab root
                        // rather than under the part, so it does not wake with the table.
                        bool prefab = f.Name.EndsWith("Prefab");
                        f.SetValue(a_target, Add(ft, prefab ? s_prefabs.transform : a_c.transform, f.Name, a_depth - 1));
                        // a group's fallthrough is one of its own
                        if (a_target is UISelectableGroup group && f.Name == "m_fallthroughSelectable") group.Selectables.Add((UISelectable)f.GetValue(a_target));
                    }
                }
            }
        }

        public static T Prefab<T>(string a_name = null) where T : Component
        {
            T c = (T)Boot.Prefab(typeof(T));
            if (a_name != null) c.name = a_name;
            return c;
        }

        public static Model AnimatedModel(string a_name, RuntimeAnimatorController a_controller)
        {
            Model model = Prefab<Model>(a_name);
            model.Animator = Boot.ChildObject(model, "Animator").AddComponent<Animator>();
            model.Animator.gameObject.AddComponent<AnimatorEvents>();
            model.Animator.runtimeAnimatorController = a_controller;
            return model;
        }

        // A card asset: its data named by its id, its own string library, in the asset manager's card library.
        public static T CardPrefab<T>(string a_id) where T : Card
        {
            T card = Prefab<T>(a_id);
            // The data's class is read from T's own m_cardData field. Because the lookup is
            // DeclaredOnly, T must declare that field itself; an inherited one gives null here and
            // the call throws.
            Fentera.Data.CardData data = (Fentera.Data.CardData)Activator.CreateInstance(typeof(T).GetField("m_cardData", Fields).FieldType);
            data.Id = a_id;
            Boot.Set(card, "m_cardData", data);
            Boot.Set(card, "m_assetGuid", a_id);
            Boot.EditorDefaults(card.gameObject.AddComponent<LocalStringLibrary>());
            Boot.EditorDefaults(card.gameObject.AddComponent<MotionController>());
            AssetManager.Instance.Cards.Add(card);
            return card;
        }

        // An encounter card whose encounter (in the encounters bundle) runs its tasks in one action node each, in order.
        public static EncounterCard EncounterCardPrefab(string a_id, params NodeCanvas.Framework.ActionTask[] a_tasks)
        {
            // With no tasks, DefaultIfEmpty gives one node holding an empty action list, so the
            // tree always has a prime node.
            return EncounterCardPrefab(a_id, a_tasks.DefaultIfEmpty(new NodeCanvas.Framework.ActionList()).Select(t => (ETNode)new ActionNode { Action = t }).ToArray());
        }

        // The same with its nodes (a page among them) given.
        public static EncounterCard EncounterCardPrefab(string a_id, ETNode[] a_nodes)
        {
            EncounterCard card = CardPrefab<EncounterCard>(a_id);
            Encounter encounter = Prefab<Encounter>(a_id);
            Boot.EditorDefaults(encounter.gameObject.AddComponent<LocalStringLibrary>());
            EncounterTree tree = ScriptableObject.CreateInstance<EncounterTree>();
            ETNode last = null;
            foreach (ETNode node in a_nodes)
            {
                node.graph = tree;
                tree.allNodes.Add(node);
                // The first node is the tree's start, and each later one hangs off the node before
                // it, so the nodes run in the given order.
                if (last == null) tree.primeNode = node;
                else
                {
                    // connected as the editor connects: the junction's condition for the connection is none (always)
                    last.outConnections.Add(new NodeCanvas.Framework.Connection { _sourceNode = last, _targetNode = node });
                    // Index 0 is used because each node has at most one out connection, the one
                    // just added.
                    last.OnChildConnected(0);
                }
                last = node;
            }
            Boot.Set(encounter, "m_graph", tree);
            // The card reaches its encounter through the "bundle:name" link set below, which must
            // match this registration.
            AssetBundleManager.Instance.RegisterAsset("encounters", a_id, encounter.gameObject);
            Boot.Set(card, "m_encounter", "encounters:" + a_id);
            return card;
        }

        // An encounter card whose one task is a minigame; its result goes to the encounter's blackboard variable "chance".
        public static EncounterCard MinigameCard(string a_id, NodeCanvas.Framework.ActionTask a_task)
        {
            EncounterCard card = EncounterCardPrefab(a_id, a_task);
            NodeCanvas.Framework.Blackboard board = Encounter(card).gameObject.AddComponent<NodeCanvas.Framework.Blackboard>();
            // The variable and the task's parameter must both be named "chance" for the result to
            // land in the variable.
            board.AddVariable("chance", typeof(ChanceType));
            // GetField with no flags finds public fields only, so the task's m_chanceVar must be
            // public.
            FieldInfo result = a_task.GetType().GetField("m_chanceVar");
            result.SetValue(a_task, new NodeCanvas.Framework.BBParameter<ChanceType> { name = "chance" });
            return card;
        }

        // The encounter's blackboard with the given variables.
        public static NodeCanvas.Framework.Blackboard Board(EncounterCard a_card, params (string, Type)[] a_variables)
        {
            NodeCanvas.Framework.Blackboard board = Encounter(a_card).gameObject.AddComponent<NodeCanvas.Framework.Blackboard>();
            foreach ((string name, Type type) in a_variables) board.AddVariable(name, type);
            return board;
        }

        static Encounter Encounter(EncounterCard a_card)
        {
            return AssetBundleManager.Instance.LoadAsset<GameObject>(a_card.EncounterAssetBundleLink).GetComponent<Encounter>();
        }

        // An equipment card with its equipment (a weapon, a shield...) as its reference.
        public static EquipmentCard EquipmentCardPrefab<TRef>(string a_id) where TRef : EquipmentRef
        {
            EquipmentCard card = CardPrefab<EquipmentCard>(a_id);
            // The "_ref" suffix keeps the reference's name apart from the card's.
            card.Equipment = Prefab<TRef>(a_id + "_ref");
            return card;
        }

        // A companion the player has won in a_source (the challenge its card names as its source), of its own kind (its
        // spawner's AI a companion of that type), which gives it its own slot.
        public static void Companion(string a_id, CompanionType a_type, ChallengeCard a_source)
        {
            CompanionCard companion = CardPrefab<CompanionCard>(a_id);
            companion.Sources.Add(new CardLink(a_source));
            AIRef ai = Prefab<AIRef>(a_id);
            ai.AssetId = a_id;
            Boot.Set(ai, "m_assetGuid", a_id);
            Boot.Set(ai.gameObject.AddComponent<CompanionRef>(), "m_companionType", a_type);
            AssetManager.Instance.AIRefs.Add(ai);
            AISpawner.Template template = new AISpawner.Template();
            // The spawner's one template points at the AI ref by the same id and guid it was
            // registered with.
            Boot.Set(template, "m_refLink", new AIRefLink { Id = a_id, AssetGuid = a_id });
            companion.AISpawnerPrefab = Prefab<AISpawnerSimple>(a_id);
            Boot.Set(companion.AISpawnerPrefab, "m_templates", new[] { template });
            Player.Instance.DeckCardSet.AddCard(companion, false);
        }

        // The equipment prefab that an equipment card's reference links to (in its field a_link): a blank one in its bundle.
        public static TEquipment BlankEquipment<TEquipment>(EquipmentCard a_card, string a_link) where TEquipment : Equipment
        {
            TEquipment equipment = Prefab<TEquipment>(a_card.name);
            AssetBundleManager.Instance.RegisterAsset("eq", a_card.name, equipment.gameObject);
            // The reference's field holds the "eq:" link that the registration above answers.
            Boot.Set(a_card.Equipment, a_link, "eq:" + a_card.name);
            return equipment;
        }

        public static CardSet CardSetPrefab(string a_id, params Card[] a_cards)
        {
            CardSet set = Prefab<CardSet>(a_id);
            Boot.Set(set, "m_id", a_id);
            Boot.Set(set, "m_assetGuid", a_id);
            // The card links keep the order of a_cards.
            Boot.Set(set, "m_cardLinks", a_cards.Select(c => new CardLink(c)).ToList());
            AssetManager.Instance.CardSets.Add(set);
            return set;
        }

        // The challenge map's menu, which GameState_ChallengeMap pushes, as the editor wires it: the campaign's section under
        // the section location, the sections' button prefab and grid, the nav of the set's challenges (a tab prefab); the
        // menu's group holds the grid's, the nav's and the map's (its pins).
        public static void ChallengeMapMenu(ChallengeMap a_map)
        {
            Menu menu = Boot.MenuObject("ChallengeMap");
            UIChallengeMapMenu ui = Boot.Child<UIChallengeMapMenu>(menu, "Sections");
            // Fields set before the Fill calls below keep their values, because Fill leaves a set
            // field alone. The menu, button, tab and nav links all rely on this order.
            Boot.Set(ui, "m_challengeMapMenu", menu);
            UIChallengeMapMenuButton button = Prefab<UIChallengeMapMenuButton>();
            foreach (Type part in new[] { typeof(UISelectable), typeof(Transition) }) Boot.EditorDefaults(button.gameObject.AddComponent(part));
            Fill(button, button, 1);
            Boot.Set(ui, "m_sectionButtonPrefab", button);
            UIChallengeNavTab tab = Prefab<UIChallengeNavTab>();
            foreach (Type part in new[] { typeof(UIPanel), typeof(PanelAlphaTween), typeof(UISelectable), typeof(SelectionEffectTrigger) }) Boot.EditorDefaults(tab.gameObject.AddComponent(part));
            Boot.Set(tab, "m_selectable", tab.GetComponent<UISelectable>());
            Fill(tab, tab, 1);
            UIChallengeNav nav = Boot.Child<UIChallengeNav>(ui, "Nav");
            Boot.Set(nav, "m_tabPrefab", tab);
            Fill(nav, nav, 2);
            Boot.Set(ui, "m_challengeNav", nav);
            Fill(ui, ui, 1);
            // This is read after Fill(ui) above, which is what made the section location; reading
            // it first would give null.
            UIChallengeMapSection section = Boot.Child<UIChallengeMapSection>((Transform)typeof(UIChallengeMapMenu).GetField("m_sectionLocation", Fields).GetValue(ui), "Campaign");
            Boot.Set(section, "m_challengeSet", ChallengeManager.ChallengeSetNames.ChallengeSet_Game);
            // The menu's group holds, in this order, the grid's group, the nav's and the map's.
            ui.SelectableGroup.Groups.AddRange(new[] { ui.GridSelectableGroup, nav.SelectableGroup, a_map.SelectableGroup });
            Boot.Set(TheGame.Instance.GetGameState<GameState_ChallengeMap>(), "m_challengeMapMenu", menu);
        }

        // A deck builder's mode under its modes' grid (on the table, awake while the deck builder sleeps): its deck (a card
        // container the player selects among the modes, in their group) holds the cards chosen.
        static T Mode<T>(DeckBuilder a_builder, string a_name) where T : DeckBuilderMode
        {
            Transform grid = ((Component)typeof(DeckBuilder).GetField("m_modesGrid", Fields).GetValue(a_builder)).transform;
            // The grid is moved out of the deck builder onto the table root with its local values
            // kept, so it stays awake while the deck builder sleeps.
            grid.SetParent(s_root.transform, false);
            T mode = (T)Add(typeof(T), grid, a_name, 3);
            Boot.Set(mode.Deck, "m_container", On<CardContainer>(mode.Deck));
            // its look: one base material
            Boot.Set(typeof(DeckBuilderDeck).GetField("m_appearance", Fields).GetValue(mode.Deck), "m_baseMaterials", new[] { new CardAppearance.BaseMaterial { m_baseMaterial = new Material((Shader)null) } });
            // The deck gets a selectable with a collider and is added to the modes' group below,
            // so it can be picked among the modes.
            Boot.EditorDefaults(mode.Deck.gameObject.AddComponent<UISelectable>()).gameObject.AddComponent<BoxCollider>();
            a_builder.ModeSelectableGroup.Selectables.Add(mode.Deck.GetComponent<UISelectable>());
            return mode;
        }

        // The companion mode: its deck holds the companion chosen, its slots' group the slots (a slot prefab a companion)
        // that its browser lists; the cards of both are selectable.
        static CompanionDeckBuilderMode CompanionMode(DeckBuilder a_builder)
        {
            CompanionDeckBuilderMode mode = Mode<CompanionDeckBuilderMode>(a_builder, "Companions");
            // the deck builder's browser group holds the slots' group and the deck's
            a_builder.BrowserSelectableGroup.Groups.AddRange(new[] { (UISelectableGroup)typeof(CompanionDeckBuilderMode).GetField("m_slotSelectableGroup", Fields).GetValue(mode), mode.PlayerDeckContainer.SelectableGroup });
            // The slot prefab is read back after Mode filled the mode, since that Fill is what
            // made it.
            UICompanionDeckSlot slot = (UICompanionDeckSlot)typeof(CompanionDeckBuilderMode).GetField("m_slotPrefab", Fields).GetValue(mode);
            Boot.Set(slot.Container, "m_cardsSelectable", true);
            Boot.Set(mode.PlayerDeckContainer, "m_cardsSelectable", true);
            // the deck's flight paths to the slots its cards go back to
            On<CardMotionConfig>(mode.PlayerDeckContainer);
            return mode;
        }

        // The challenge map's unlock sequence plays on its own object's model and animator, whose clips' events call
        // its steps: the controller's start_dlc state machine (its exit handed on) runs a clip of the steps, two
        // unlocks and two new locked challenges at most (no set here holds more), then leaves for an idle state.
        static void UnlockSequence(ChallengeMapUnlockSequence a_sequence)
        {
            Model model = (Model)Boot.EditorDefaults(a_sequence.gameObject.AddComponent<Model>());
            model.Animator = a_sequence.gameObject.AddComponent<Animator>();
            a_sequence.gameObject.AddComponent<AnimatorEvents>();
            Boot.Set(a_sequence, "m_animatedProp", Boot.EditorDefaults(a_sequence.gameObject.AddComponent<AnimatedProp>()));
            // There are ten steps: three, then two unlocks, then two locked tiers, then three
            // more.
            string[] steps = new[] { "Completion_NavStart", "Completion_UnlockToken", "Completion_Location" }
                .Concat(Enumerable.Repeat("NextUnlock", 2)).Concat(Enumerable.Repeat("NextLockedTier", 2))
                .Concat(new[] { "Completion_Lighting", "Completion_Map", "End" }).ToArray();
            // Ten steps at 0.1 s make a one second clip, with events at 0.0, 0.1 and so on up to
            // 0.9.
            AnimationClip clip = new AnimationClip { name = "start_dlc", length = steps.Length * 0.1f };
            for (int i = 0; i < steps.Length; i++) clip.AddEvent(new AnimationEvent { functionName = steps[i], time = i * 0.1f });
            RuntimeAnimatorController controller = new RuntimeAnimatorController { name = "ChallengeMapUnlock" };
            controller.AddState(new AnimationClip { name = "Idle", length = 1f }, null, "Idle");
            // The start_dlc state plays the steps once and then goes on to Idle.
            controller.AddState(clip, "start_dlc", "Idle").machine = "start_dlc";
            controller.behaviours["start_dlc"] = new List<StateMachineBehaviour> { ScriptableObject.CreateInstance<AnimatorStateMachineEvents>() };
            model.Animator.runtimeAnimatorController = controller;
        }

        // The challenge map's pins, a challenge each (a model that frosts when locked), under the map that lists them in
        // its group (filled while it sleeps).
        public static ChallengeMapLocation[] Pins(params ChallengeCard[] a_cards)
        {
            ChallengeMap map = ChallengeMap.Instance;
            // The map sleeps while its pins are added and wakes at the end, so it takes them all
            // in at once.
            map.gameObject.SetActive(false);
            // a pin idles, and once unlocked lands (its clip's effect_land event)
            RuntimeAnimatorController landing = new RuntimeAnimatorController { name = "ChallengeMapLocation" };
            landing.AddState(new AnimationClip { name = "Idle", length = 1f }, null, "Idle");
            AnimationClip unlock = new AnimationClip { name = "Unlock", length = 0.5f };
            // effect_land fires at 0.4 s of the half second unlock clip, before the pin returns to
            // Idle.
            unlock.AddEvent(new AnimationEvent { functionName = "OnEvent", stringParameter = "effect_land", time = 0.4f });
            landing.AddState(unlock, "Unlock", "Idle");
            ChallengeMapLocation[] pins = a_cards.Select(a_card =>
            {
                ChallengeMapLocation pin = Boot.Child<ChallengeMapLocation>(map, a_card.name);
                // The card is set before Fill, so Fill keeps it.
                Boot.Set(pin, "m_challengeCardPrefab", a_card);
                Fill(pin, pin, 1);
                Boot.Animated(pin.AnimatedProp);
                pin.AnimatedProp.Animator.runtimeAnimatorController = landing;
                On<ChallengeMapLocationModelSwitcher>(pin.AnimatedProp);
                Boot.EditorDefaults(Boot.ChildObject(pin.AnimatedProp, "Mesh").AddComponent<MeshRenderer>().gameObject.AddComponent<ShaderPropertyTween>());
                return pin;
            }).ToArray();
            Boot.Set(Boot.EditorDefaults(map.gameObject.AddComponent<ChallengeMapLocations>()), "m_locationsSelectableGroup", map.SelectableGroup);
            map.gameObject.SetActive(true);
            return pins;
        }

        // Boots the first scene to the start screen, then builds the card table (CreateChallenge makes its challenge).
        public static void Build()
        {
            // Each Build gets its own new persistent data folder.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cards-" + Guid.NewGuid().ToString("N")));
            StartScreenTests.FreshMachine(); // no profile of another test's
            // Build fails here unless the boot enters exactly Init and then the start screen.
            Assert.Equal(new[] { "GameState_Init", "GameState_StartScreen" }, Boot.Run(3000, "GameState_StartScreen"));
            // Without this, parts from an earlier Build would be linked as singletons.
            s_singletons.Clear();
            s_root = new GameObject("CardTable");
            // The table is built asleep, so no part wakes until every field is set at the end.
            s_root.SetActive(false);
            s_prefabs = new GameObject("CardTablePrefabs");
            s_prefabs.SetActive(false);

            Add<CardCamera>();
            DeckManager decks = Add<DeckManager>();
            // the wheel of fortune beside the wheel's container, which a wheel layout spreads
            Boot.Set(decks.WheelSpinContainer, "m_layoutPrefab", Prefab<WheelSpinLayout>());
            WheelOfFortune wheel = On<WheelOfFortune>(decks.WheelSpinContainer);
            // The assignment's value, the Spin button, is both the default and the group's one
            // selectable.
            wheel.SelectableGroup.Selectables.Add(wheel.SelectableGroup.DefaultSelectable = Boot.Child<UISelectable>(wheel, "Spin"));
            Map map = Add<Map>();
            On<UISelectableGroup>(map);
            ChallengeMap challengeMap = Add<ChallengeMap>();
            ChallengeMapMenu(challengeMap);
            UnlockSequence(challengeMap.UnlockSequence);
            On<DeckTamperer>(Add<CardTableManager>());
            // the dealer's model plays each of its animations once, then idles
            RuntimeAnimatorController dealing = new RuntimeAnimatorController { name = "Dealer" };
            // There is one state per Dealer.Animation name, half a second each, followed by Idle.
            foreach (string name in Enum.GetNames(typeof(Dealer.Animation)))
                dealing.AddState(new AnimationClip { name = name, length = 0.5f }, name, "Idle");
            Dealer dealer = Add<Dealer>();
            // The child Fill made for m_model is dropped; the dealer gets only the animated model
            // prefab.
            Boot.Set(dealer, "m_model", null);
            Boot.Set(dealer, "m_modelPrefab", AnimatedModel("DealerModel", dealing));
            Scene<ChallengeStats>();
            Scene<CombatStats>();
            Scene<BossNames>();
            Scene<UIStrings>();
            Scene<LightingManager>();
            // the deck builder, its states under its state machine
            DeckBuilder builder = Add<DeckBuilder>();
            Component machine = (Component)typeof(DeckBuilder).GetField("m_stateMachine", Fields).GetValue(builder);
            // The states are made in this order under the state machine, each with one level of
            // fields.
            Boot.Set(machine, "m_states", new[] { typeof(DeckBuilderState_In), typeof(DeckBuilderState_SelectMode), typeof(DeckBuilderState_Build),
                typeof(DeckBuilderState_Locked), typeof(DeckBuilderState_StartGame), typeof(DeckBuilderState_Back) }
                .Select(t => (DeckBuilderState)Add(t, machine.transform, t.Name, 1)).ToArray());
            // its modes: the encounter deck's (the player's encounter cards, browsed in a card container each), then
            // the companion's
            EncounterDeckBuilderMode encounters = Mode<EncounterDeckBuilderMode>(builder, "Encounters");
            // Each browser's container gets its fields filled two levels deep.
            foreach (CardBrowser browser in encounters.GetComponentsInChildren<CardBrowser>(true)) Fill(Boot.EditorDefaults(browser.GetComponent<CardContainer>()), 2);
            Boot.Set(builder, "m_allModes", new DeckBuilderMode[] { encounters, CompanionMode(builder) });
            // its warning when a deck is not ready to start with: a dialogue of one button, as the pause menu's
            Boot.Set(machine.GetComponentInChildren<DeckBuilderState_SelectMode>(true), "m_insufficientCardsDialoguePrefab", Boot.DialoguePrefab("InsufficientCards", "Ok"));
            // the map's slot: a card container that a card template's size spaces on the grid
            MapLayoutSlot slotPrefab = On<MapLayoutSlot>(Prefab<UISelectable>("Slot"));
            Boot.Set(slotPrefab, "m_cardTemplatePrefab", Boot.CardTemplatePrefab());
            Boot.Set(map, "m_mapLayoutSlotPrefab", slotPrefab);
            Add<GlobalBlackboardManager>();
            // the table's props: the pendulum with its arm and its results' parts
            CardTable table = Add<CardTable>();
            foreach (string part in new[] { "m_pendulumArm", "m_results" })
                Fill(typeof(Pendulum).GetField(part, Fields).GetValue(table.Pendulum), table.Pendulum, 1);
            Pendulum.PendulumArm arm = (Pendulum.PendulumArm)typeof(Pendulum).GetField("m_pendulumArm", Fields).GetValue(table.Pendulum);
            arm.Mesh.sharedMaterial = new Material((Shader)null);
            arm.BeamScales = new[] { 1f };
            // the ray down from the arm's tip (a unit below its pivot) swings with it onto the zones; a zone's piece is a
            // wedge out from the pivot, a 15 degree one (side by side, the zones span the arm's 70 degrees of swing)
            ((Transform)typeof(Pendulum).GetField("m_rayPivot", Fields).GetValue(table.Pendulum)).SetParent((Transform)typeof(Pendulum).GetField("m_pivot", Fields).GetValue(table.Pendulum), false);
            // The offset (0, -1, 1) puts the ray origin a unit below the pivot and a unit forward.
            Boot.Set(table.Pendulum, "m_rayOriginOffset", new Vector3(0f, -1f, 1f));
            PendulumArc arc = Prefab<PendulumArc>("Arc15");
            Fill(arc, arc, 1);
            float a = 15f * Mathf.Deg2Rad;
            // The wedge is a triangle from the pivot, with edges 2 units straight down and 15
            // degrees to the side: (-2 sin 15°, -2 cos 15°) ≈ (-0.52, -1.93). The arm's tip, a
            // unit down, stays within its reach.
            arc.Collider.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, new Vector3(-2f * Mathf.Sin(a), -2f * Mathf.Cos(a), 0f), new Vector3(0f, -2f, 0f) }, triangles = new[] { 0, 1, 2 } };
            Boot.Set(table.Pendulum, "m_pieces", new[] { new Pendulum.PendulumPieces { m_arc15 = arc } });
            // the dice game's roller: its hand's gather area, three dice in its pool, each with its six sides (side n's
            // back faces out along an axis), thrown out for at most a second
            DiceRoller roller = table.DiceGame.DiceRoller;
            object hand = typeof(DiceRoller).GetField("m_handGatherArea", Fields).GetValue(roller);
            Fill(hand, roller, 1);
            ((SphereCollider)hand.GetType().GetField("m_bounds", Fields).GetValue(hand)).radius = 0.2f;
            hand.GetType().GetField("m_gatherSpacing", Fields).SetValue(hand, 0.1f);
            Boot.Set(roller, "m_diceThrowTimeout", 1f);
            // its group holds its hand (idle), roll and waiting buttons, the hand first
            UISelectable[] buttons = new[] { "m_idleSelectable", "m_rollSelectable", "m_waitingSelectable" }.Select(f => (UISelectable)typeof(DiceRoller).GetField(f, Fields).GetValue(roller)).ToArray();
            // The hand, the idle selectable, comes first and is the default.
            Boot.Set(roller.SelectableGroup, "m_selectables", buttons.ToList());
            roller.SelectableGroup.DefaultSelectable = buttons[0];
            Transform pool = (Transform)typeof(DiceRoller).GetField("m_dicePool", Fields).GetValue(roller);
            // The faces in this order name side_1 to side_6: up, down, left, right, forward, back.
            Vector3[] faces = { Vector3.up, Vector3.down, Vector3.left, Vector3.right, Vector3.forward, Vector3.back };
            for (int d = 0; d < 3; d++)
            {
                GameObject die = Boot.ChildObject(pool, "Die" + d);
                die.AddComponent<Rigidbody>();
                die.AddComponent<BoxCollider>();
                Boot.EditorDefaults(die.AddComponent<UISelectable>());
                // At depth 0, the model's GameObject and Transform fields are filled but its
                // component fields are not.
                Model model = (Model)Add(typeof(Model), die.transform, "Model", 0);
                Boot.Set(model, "m_attachNodes", faces.Select((f, i) =>
                {
                    Transform side = Boot.ChildObject(model, "side_" + (i + 1)).transform;
                    // For the up and down faces the up hint is forward, because a look direction
                    // along the up hint leaves the roll undefined.
                    side.localRotation = Quaternion.LookRotation(-f, f == Vector3.up || f == Vector3.down ? Vector3.forward : Vector3.up);
                    return new Model.AttachNode { Name = side.name, Transform = side };
                }).ToArray());
                Die part = (Die)Boot.EditorDefaults(die.AddComponent<Die>());
                // The model is set before Fill, so Fill keeps it with its six sides.
                Boot.Set(part, "m_model", model);
                Fill(part, part, 1);
            }
            // m_time is 1 for easy and 2 for very easy. Each link goes into the pendulum field
            // named beside it.
            foreach ((string id, float time, string field) in new[] { ("pendulum_easy", 1f, "m_easyDifficultyLink"), ("pendulum_very_easy", 2f, "m_veryEasyDifficultyLink") })
            {
                PendulumSwingDifficulty swing = Prefab<PendulumSwingDifficulty>(id);
                swing.Id = swing.name;
                Boot.Set(swing, "m_assetGuid", swing.name);
                Boot.Set(swing, "m_time", time);
                AssetManager.Instance.PendulumSwingDifficulties.Add(swing);
                PendulumSwingDifficultyLink link = new PendulumSwingDifficultyLink();
                link.Set(swing);
                Boot.Set(table.Pendulum, field, link);
            }
            Boot.Set(table.Pendulum, "m_raycastSpacing", 0.1f);
            table.Pendulum.SelectableGroup.Selectables.Add(table.Pendulum.SelectableGroup.DefaultSelectable = Boot.Child<UISelectable>(table.Pendulum, "Stop"));
            // the shop's UI
            Scene<UIShop>();
            // the inventory screen, its one state closed (its containers the table's own, none here)
            UIInventory inventory = Add<UIInventory>();
            Boot.Set(inventory, "m_states", new UIInventoryState[] { (UIInventoryState)Add(typeof(UIInventoryState_Closed), inventory.transform, "Closed", 0) });
            // Everything is now set, so the table wakes only here.
            s_root.SetActive(true);

            // a profile from an earlier run (the cloud keeps it) is chosen, as GameState_Init chooses it
            if (ProfileManager.Instance.Profile == null)
                ProfileManager.Instance.SetPlayerProfile(ProfileUtils.GetFirstFilledSlot(ProfileManager.Instance.ProfileCollection));
            // a returning player, customised (no disguise is handed out); as GameState_Start does before a challenge
            ProfileManager.Instance.Profile.CustomisationData.EthnicitySet = true;
            Player.Instance.ClearInventory();
            Player.Instance.Init();
        }

        // A challenge of one dungeon, one level: a row of three slots, the entry's card the entrance, the two others'
        // drawn from the challenge's encounter cards; its equipment cards are the player's default equipment.
        public static void CreateChallenge(params Card[] a_cards)
        {
            Challenge challenge = Prefab<Challenge>();
            Furnish(challenge, a_cards);
            ChallengeCard card = CardPrefab<ChallengeCard>("challenge");
            card.ChallengePrefab = challenge;
            ((ChallengeCard)Card.Create(card, DeckManager.Instance.PlayerChallengeHand, true)).CreateChallenge();
        }

        // A challenge prefab's dungeon (a row of slots), default equipment and encounter deck, made of a_cards.
        public static void Furnish(Challenge a_challenge, params Card[] a_cards)
        {
            // one layout of a row of slots: the entry, then the encounters
            MapLayoutDefinition layout = ScriptableObject.CreateInstance<MapLayoutDefinition>();
            Boot.Set(layout, "m_id", "row");
            Boot.Set(layout, "m_assetGuid", "row");
            for (int i = 0; i < 3; i++)
            {
                // Three consecutive slot entries, 21 to 23, are opened to the default category,
                // and 21 is the entry.
                Fentera.Data.MapSlotData slot = layout.Data.SlotData[21 + i];
                slot.AllowedCategories = (int)MapLayoutSlot.Category.Default;
                slot.Entry = i == 0;
            }
            AssetManager.Instance.MapLayoutDefinitions.Add(layout);
            MapLayoutSet layouts = Prefab<MapLayoutSet>("Rows");
            layouts.Id = "rows";
            Boot.Set(layouts, "m_assetGuid", "rows");
            layouts.Entries.Add(new MapLayoutSet.Entry { Definition = layout });
            AssetManager.Instance.MapLayoutSets.Add(layouts);

            Dungeon dungeon = Prefab<Dungeon>();
            Boot.Set(dungeon, "m_mapLayoutSetLinks", new List<MapLayoutSetLink> { new MapLayoutSetLink(layouts) });
            Boot.Set(dungeon, "m_entranceCardLink", new CardLink(EncounterCardPrefab("entrance")));
            Boot.Set(a_challenge, "m_dungeonPrefab", dungeon);
            // Equipment cards make the default equipment and encounter cards make the local deck;
            // any other card is left out.
            Boot.Set(a_challenge, "m_defaultEquipmentLink", new CardSetLink(CardSetPrefab("default_equipment", a_cards.OfType<EquipmentCard>().ToArray())));
            Boot.Set(a_challenge, "m_localDecks", new List<CardSet> { CardSetPrefab("encounters", a_cards.OfType<EncounterCard>().ToArray()) });
        }
    }

    /// <summary>
    /// Tests in one xUnit collection run one at a time, since they share the engine loop.
    /// </summary>
    [Collection("EngineLoop")]
    public class CardTableTests : IDisposable
    {
        public void Dispose()
        {
            // Each test stops the engine, so the next Build boots from scratch.
            Boot.Stop();
        }

        internal static void Frames(float a_seconds)
        {
            // This steps in thirtieths of a second until a_seconds have passed, so 0.5 s is 15
            // frames. Rounding in the float sum may add a frame.
            for (float t = 0f; t < a_seconds; t += 1f / 30f) EngineLoop.Step(1f / 30f);
        }

        // Frames until the condition holds; a minute of play without it fails the test.
        internal static void Until(Func<bool> a_condition)
        {
            for (int frame = 0; !a_condition(); frame++)
            {
                // 1800 frames at 30 per second is a minute.
                Assert.True(frame < 1800, "a minute of play went by and the awaited condition never came");
                EngineLoop.Step(1f / 30f);
            }
        }

        internal static bool MapFocused()
        {
            return UISelectionManager.GetSelection(SelectionCategory.Main).SelectedGroup == Map.Instance.SelectableGroup;
        }

        // The player's press on a selectable (a slot of the map, a card, a button): hovered, then Select, as
        // UISelection runs a pad's Select.
        internal static bool Press(UISelectable a_selectable)
        {
            // A selectable that is already hovered still counts. False means the press was
            // refused, which tests assert for presses the game must ignore.
            if (!UISelection.TryHover(a_selectable) && a_selectable.Selection.HoveredObject != a_selectable) return false;
            a_selectable.Selection.OnSelect();
            return true;
        }

        // The player's press of a button of the pad: down a tenth of a second, then up.
        internal static void PadPress(InControl.InputControlType a_button)
        {
            // A new pad is attached for each press and detached after it.
            InControl.InputDevice pad = new InControl.InputDevice("pad");
            InControl.InputManager.AttachDevice(pad);
            pad.GetControl(a_button).Value = 1f;
            Frames(0.1f);
            pad.GetControl(a_button).Value = 0f;
            InControl.InputManager.DetachDevice(pad);
        }

        // The deal over: the map laid out, the token on its entry and the entrance resolved, the map in focus.
        internal static bool MapDealt()
        {
            // No encounter left open means the entrance card has been resolved.
            return Map.Instance.MapLayout != null && Map.Instance.PlayerCounter.CurrentSlot != null && Encounter.Instance == null && MapFocused();
        }

        // Enters the map as GameState_ChallengeSetup does, and waits for the deal to end with the map in focus.
        internal static List<string> EnterMap()
        {
            List<string> entered = new List<string>();
            // The handler is subscribed before the state is set, so the map's own entry is
            // recorded.
            TheGame.Instance.OnGameStateEntered += a_state => entered.Add(a_state.GetType().Name);
            TheGame.Instance.SetActiveGameState<GameState_Map>();
            Until(MapDealt);
            return entered;
        }

        // Entering the map deals the dungeon: the challenge's encounter cards onto a row of slots, the entrance card
        // under the token, which it resolves; the token then walks one slot at a time, never two.
        [Fact]
        public void EnteringTheMapDealsTheDungeonAndTheTokenWalksBetweenSlots()
        {
            CardTableScene.Build();
            CardTableScene.CreateChallenge(CardTableScene.EncounterCardPrefab("food"), CardTableScene.EncounterCardPrefab("gold"), CardTableScene.EncounterCardPrefab("rest"));
            List<string> entered = EnterMap();

            MapLayout layout = Map.Instance.MapLayout;
            PlayerCounter token = Map.Instance.PlayerCounter;
            // The row runs along x: next is one slot from the entry, and far is two.
            MapLayoutSlot entry = layout.Entry, next = layout.GetSlot(entry.GridPosition + Vector2.right), far = layout.GetSlot(entry.GridPosition + 2 * Vector2.right);
            Assert.Equal(new[] { "GameState_Map" }, entered);
            Assert.Equal(new[] { 1, 1, 1 }, layout.Slots.Select(s => s.Cards.Count));
            Assert.Same(entry, token.CurrentSlot);
            // Food starts at 20 and each step onto a slot eats one: 20, then 19, then 18.
            Assert.Equal(20, Player.Instance.Food.Get());

            EncounterCard food = (EncounterCard)next.Cards[0], gold = (EncounterCard)far.Cards[0];
            // A slot two away cannot be reached in one step, so the press is refused.
            Assert.False(Press(far.Selectable));
            Assert.True(Press(next.Selectable));
            Until(() => food.Complete && MapFocused());
            Assert.Same(next, token.CurrentSlot);
            Assert.True(food.Complete);
            Assert.Equal(19, Player.Instance.Food.Get());
            Assert.True(Press(far.Selectable));
            Until(() => gold.Complete && MapFocused());
            Assert.Same(far, token.CurrentSlot);
            Assert.Equal(18, Player.Instance.Food.Get());
        }

        // Two pendulum encounters, easy and very easy (each its own swing), each with a success zone in the middle of
        // the arm's swing: the arm swings until the player stops it, over the zone a success, away from it a failure;
        // the result goes to the encounter's blackboard variable, and each encounter ends with the map in focus again.
        [Fact]
        public void PendulumMinigameStopsTheArmAndGivesItsResult()
        {
            CardTableScene.Build();
            // The zone spans offsets 27.5 to 42.5 degrees of the arm's 70 degree swing. Its
            // middle, 35, is the swing's middle, so the arm is over the zone when within 7.5
            // degrees of centre.
            PendulumTask Swing(Pendulum.PendulumDifficulty a_difficulty) => new PendulumTask { m_pendulumData = { Difficulty = { value = a_difficulty },
                ZoneGroupData = { new PendulumZoneGroup.Data { Zones =
                { new PendulumZoneGroup.ZoneData { Offset = 27.5f, ArcSize = Pendulum.ArcSize._15, ChanceType = ChanceType.Success } } } } } };
            CardTableScene.CreateChallenge(CardTableScene.MinigameCard("pendulum_a", Swing(Pendulum.PendulumDifficulty.Easy)),
                CardTableScene.MinigameCard("pendulum_b", Swing(Pendulum.PendulumDifficulty.VeryEasy)));
            EnterMap();
            Pendulum pendulum = CardTable.Instance.Pendulum;
            Transform pivot = (Transform)typeof(Pendulum).GetField("m_pivot", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pendulum);
            List<ChanceType> results = new List<ChanceType>();
            PendulumTask.OnCompleted = a_task => results.Add(a_task.Result);
            // the player presses a slot, waits for the arm to swing where it wants it (its angle from the middle), stops it
            void Play(int a_slot, Func<float, bool> a_where)
            {
                Assert.True(Press(Map.Instance.MapLayout.GetSlot(Map.Instance.MapLayout.Entry.GridPosition + a_slot * Vector2.right).Selectable));
                Until(() => UISelectionManager.GetSelection(SelectionCategory.Main).SelectedGroup == pendulum.SelectableGroup);
                // This lets the arm leave its starting angle before the angle is first checked.
                Frames(0.3f);
                // DeltaAngle turns the euler angle into the range -180 to 180, so 350 gives -10.
                Until(() => a_where(Mathf.DeltaAngle(0f, pivot.localEulerAngles.z)));
                Assert.True(Press(pendulum.SelectableGroup.DefaultSelectable));
                // The slot number is also the number of results expected: 1 after the first
                // encounter, 2 after the second.
                Until(() => results.Count == a_slot && MapFocused());
            }

            // Within 5 degrees of the middle is inside the ±7.5 degree zone, so this is a success.
            Play(1, a_angle => Mathf.Abs(a_angle) < 5f);
            // Past -25 degrees is well outside the zone, so this is a failure.
            Play(2, a_angle => a_angle < -25f);
            Assert.Equal(new[] { ChanceType.Success, ChanceType.Failure }, results);
            Assert.False(pendulum.IsSwinging);
        }

        // The deal equips the player's default equipment: one of two weapons (its handedness noted), the other kept in
        // the reserve, and the shield if the weapon leaves a hand free.
        [Fact]
        public void DealEquipsTheDefaultEquipmentOneWeaponAndTheShield()
        {
            CardTableScene.Build();
            EquipmentCard sword = CardTableScene.EquipmentCardPrefab<WeaponRef>("sword"), axe = CardTableScene.EquipmentCardPrefab<WeaponRef>("axe");
            Boot.Set(axe.Equipment, "m_handedness", Handedness.TwoHanded);
            EquipmentCard buckler = CardTableScene.EquipmentCardPrefab<ShieldRef>("buckler");
            // the equipment the player's look loads once equipped: blank prefabs
            CardTableScene.BlankEquipment<Weapon>(sword, "m_weapon");
            CardTableScene.BlankEquipment<Weapon>(axe, "m_weapon");
            CardTableScene.BlankEquipment<Shield>(buckler, "m_shield");
            CardTableScene.CreateChallenge(CardTableScene.EncounterCardPrefab("food"), CardTableScene.EncounterCardPrefab("gold"), sword, axe, buckler);
            EnterMap();

            Inventory.Data inventory = Player.Instance.InventoryData;
            EquipmentCard weapon = inventory.Weapon.Card;
            Assert.Contains(weapon.CardData.Id, new[] { "sword", "axe" });
            Assert.Equal(((WeaponRef)weapon.Equipment).Handedness, inventory.LastHandedness);
            // a two-handed weapon leaves no hand for the shield: it stays in the reserve with the other weapon
            bool twoHanded = weapon.CardData.Id == "axe";
            Assert.Equal(twoHanded ? null : "buckler", inventory.Shield == null ? null : inventory.Shield.Card.CardData.Id);
            // The ids are sorted, so the reserve's order does not matter.
            Assert.Equal(twoHanded ? new[] { "buckler", "sword" } : new[] { "axe" }, inventory.Reserve.Select(c => c.CardData.Id).OrderBy(id => id));
        }

        // A feast's Set Food task (read through the game's converter, announcing by default), then a page: the page shows
        // the announcement made from the UI and global strings, its continue goes on; food: one eaten by the step, three given.
        [Fact]
        public void EncounterAnnouncesTheFoodItGives()
        {
            CardTableScene.Build();
            // the UI's line for a stat gained and the global strings' name of food
            UIManager.StringLibrary.AddKey("stat_gain", UIStrings.Instance.StatGain, "+{0} {1}");
            // With 3 and "food", "+{0} {1}" reads "+3 food", which the panel wraps in its
            // announcement markup.
            GlobalStringLibrary.Instance.AddKey("food", GlobalStrings.Instance.Food, "food");
            EncounterCard Feast(string a_id) => CardTableScene.EncounterCardPrefab(a_id, new ETNode[] { new ActionNode { Action = ParadoxNotion.Serialization.JSONSerializer.Deserialize<NodeCanvas.Framework.ActionTask>(
                "{\"$type\":\"SetFoodTask\",\"Operation\":\"Add\",\"valueB\":{\"_value\":3}}") }, new PageNode() });
            CardTableScene.CreateChallenge(Feast("feast_a"), Feast("feast_b"));
            EnterMap();
            MapLayoutSlot next = Map.Instance.MapLayout.GetSlot(Map.Instance.MapLayout.Entry.GridPosition + Vector2.right);
            EncounterCard card = (EncounterCard)next.Cards[0];
            EncounterPanel panel = CardTableManager.Instance.EncounterPanel;
            UILabel announcement = (UILabel)typeof(EncounterPanel).GetField("m_announcementText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
            UISelection selection = panel.SelectableGroup.Selection;

            Assert.True(Press(next.Selectable));
            Until(() => panel.SelectableGroup.Contains(selection.HoveredObject));
            Assert.Equal("[c][#ANN]+3 food[-][/c]", announcement.text);
            Assert.True(Press(selection.HoveredObject));
            Until(() => card.Complete && MapFocused());
            // 20 at the start, one eaten by the step, and three given makes 22.
            Assert.Equal(22, Player.Instance.Food.Get());
        }

        // A shop on the next slot: its stock made by the encounter (a sword for 10, an axe for 50; the player has 15
        // gold), the player browses it, finds no buy button on the axe, buys the sword: it is paid for and goes to the
        // player's reserve; a second shop on the slot after shows its stock and lets the player leave.
        [Fact]
        public void ShopSellsACardThatGoesToTheReserve()
        {
            CardTableScene.Build();
            List<NodeCanvas.Framework.ActionTask> tasks = new List<NodeCanvas.Framework.ActionTask> { new ShopTask() };
            foreach ((string id, int value) in new[] { ("sword", 10), ("axe", 50) })
            {
                EquipmentCard prefab = CardTableScene.EquipmentCardPrefab<WeaponRef>(id);
                Boot.Set(prefab, "m_value", value);
                // Each card made is added to the blackboard list "stock", which the browser then
                // offers.
                tasks.Add(new InstantiateCardTask { overrideAgent = new NodeCanvas.Framework.Task.TaskAgent { _value = new CardLink(prefab) }, m_storeInList = new NodeCanvas.Framework.BBParameter<List<CardLink>> { name = "stock" } });
            }
            tasks.Add(new ShopCardBrowserTask { m_stock = new NodeCanvas.Framework.BBParameter<List<CardLink>> { name = "stock" }, m_selectedCard = new NodeCanvas.Framework.BBParameter<CardLink> { name = "selected" } });
            tasks.Add(new ShopTransactCardTask { overrideAgent = new NodeCanvas.Framework.Task.TaskAgent { name = "selected" } });
            tasks.Add(new ReserveCardTask { overrideAgent = new NodeCanvas.Framework.Task.TaskAgent { name = "selected" } });
            EncounterCard[] shops = { CardTableScene.EncounterCardPrefab("shop_a", tasks.ToArray()), CardTableScene.EncounterCardPrefab("shop_b", tasks.ToArray()) };
            // Each shop's board gets its own empty stock list for the cards to be added to.
            foreach (EncounterCard shop in shops)
                CardTableScene.Board(shop, ("stock", typeof(List<CardLink>)), ("selected", typeof(CardLink))).SetValue("stock", new List<CardLink>());
            CardTableScene.CreateChallenge(shops);
            EnterMap();
            // 15 gold is enough for the sword at 10 but not the axe at 50.
            Player.Instance.Gold.Set(15, null, null);
            MapLayoutSlot next = Map.Instance.MapLayout.GetSlot(Map.Instance.MapLayout.Entry.GridPosition + Vector2.right);

            Assert.True(Press(next.Selectable));
            CardChoice choice = UI3D.Instance.CardChoice;
            Until(() => choice.Container.Cards.Count == 2 && UISelectionManager.GetSelection(SelectionCategory.Main).SelectedGroup == choice.Container.SelectableGroup);
            Card sword = choice.Container.Cards.First(c => c.CardData.Id == "sword"), axe = choice.Container.Cards.First(c => c.CardData.Id == "axe");
            // the axe costs more than the player has: zoomed, it has no buy action, and Back returns it to the stock
            Assert.True(Press(axe.Selectable));
            Until(() => axe.Container == UI3D.Instance.CardZoom.Container);
            Frames(1f);
            Assert.Null(axe.Selectable.SelectAction);
            axe.Selectable.Selection.OnCancel();
            Until(() => axe.Container == choice.Container && choice.Container.SelectableGroup.Selection.SelectedGroup == choice.Container.SelectableGroup);
            Assert.Equal(15, Player.Instance.Gold.Get());
            Assert.True(Press(sword.Selectable));
            Until(() => sword.Container == UI3D.Instance.CardZoom.Container);
            Frames(1f);
            Assert.True(Press(sword.Selectable));
            Until(() => sword.Container == DeckManager.Instance.ReserveDeck && MapFocused());
            // 15 less the sword's 10 leaves 5.
            Assert.Equal(5, Player.Instance.Gold.Get());
            Assert.Contains(sword, DeckManager.Instance.ReserveDeck.Cards);

            // a second shop in the same run: its stock dealt into the choice, the player leaves it with Back (a new sword hovered)
            MapLayoutSlot far = Map.Instance.MapLayout.GetSlot(next.GridPosition + Vector2.right);
            Assert.True(Press(far.Selectable));
            Until(() => UISelectionManager.GetSelection(SelectionCategory.Main).SelectedGroup == choice.Container.SelectableGroup);
            Card stock = choice.Container.Cards.Single(c => c.CardData.Id == "sword");
            Assert.True(UISelection.TryHover(stock.Selectable));
            stock.Selectable.Selection.OnCancel();
            Until(MapFocused);
            Assert.Same(far, Map.Instance.PlayerCounter.CurrentSlot);
            // Leaving buys nothing, so the gold is still 5.
            Assert.Equal(5, Player.Instance.Gold.Get());
        }

        // A chance encounter: one success and two failures are shown, hidden and shuffled; a card pressed while they
        // are still shown is ignored; the card the player then picks is revealed, its chance is the result.
        [Fact]
        public void ChanceCardsGiveThePickedCardsChance()
        {
            CardTableScene.Build();
            ChanceCardTask Chance() => new ChanceCardTask { m_chanceTypeDescriptors = new List<ChanceCardTask.ChanceTypeDescriptor>
            {
                new ChanceCardTask.ChanceTypeDescriptor { ChanceType = ChanceType.Success, Count = 1 },
                new ChanceCardTask.ChanceTypeDescriptor { ChanceType = ChanceType.Failure, Count = 2 },
            } };
            CardTableScene.CreateChallenge(CardTableScene.MinigameCard("chance_a", Chance()), CardTableScene.MinigameCard("chance_b", Chance()));
            // the dungeon's normal shuffle: two swaps of a third of a second
            ChanceShuffleDifficulty shuffle = CardTableScene.Prefab<ChanceShuffleDifficulty>("shuffle_normal");
            Boot.Set(shuffle, "m_id", shuffle.name);
            Boot.Set(shuffle, "m_assetGuid", shuffle.name);
            Boot.Set(shuffle, "m_count", 2);
            Boot.Set(shuffle, "m_speed", 0.3f);
            AssetManager.Instance.ChanceShuffleDifficulties.Add(shuffle);
            ChanceShuffleDifficultyLink normal = new ChanceShuffleDifficultyLink();
            normal.Set(shuffle);
            Boot.Set(Challenge.Instance.Dungeon, "m_mediumChanceShuffleLink", normal);
            EnterMap();
            List<ChanceType> results = new List<ChanceType>();
            ChanceCardTask.OnCompleted = a_task => results.Add(((ChanceCard)a_task.Result).ChanceType);
            MapLayoutSlot next = Map.Instance.MapLayout.GetSlot(Map.Instance.MapLayout.Entry.GridPosition + Vector2.right);

            Assert.True(Press(next.Selectable));
            CardContainer chances = UI3D.Instance.CardChoice.Container;
            Until(() => chances.Cards.Count == 3);
            Frames(0.2f);
            // 0.2 s after the deal the cards are still shown, so the press is ignored.
            Assert.False(Press(chances.Cards[0].Selectable));
            Until(() => chances.Cards.All(c => c.Flipped) && UISelectionManager.GetSelection(SelectionCategory.Main).SelectedGroup == chances.SelectableGroup);
            Assert.Empty(results);
            // Any card will do, as long as its own chance comes back as the result.
            ChanceCard picked = (ChanceCard)chances.Cards[1];
            Assert.True(Press(picked.Selectable));
            Until(() => results.Count == 1 && MapFocused());
            Assert.Equal(new[] { picked.ChanceType }, results);
        }

        // A wheel encounter: two segments ("win": two successes, "lose": two failures) are dealt round the wheel, the
        // dealer spins it; Select is refused until the wheel is at full speed, then stops it; the card the wheel
        // stops on gives the result segment's id.
        [Fact]
        public void WheelSpinStopsOnACardOfItsSegment()
        {
            CardTableScene.Build();
            WheelOfFortune.SegmentData Segment(string a_id, ChanceType a_chance) => new WheelOfFortune.SegmentData { Id = a_id,
                ChanceTypeDescriptors = { new ChanceCardTask.ChanceTypeDescriptor { ChanceType = a_chance, Count = 2 } } };
            EncounterCard[] wheels = new[] { "wheel_a", "wheel_b" }.Select(id => CardTableScene.EncounterCardPrefab(id, new WheelSpinTask
            {
                m_wheelData = new WheelOfFortune.WheelData { Segments = new List<WheelOfFortune.SegmentData> { Segment("win", ChanceType.Success), Segment("lose", ChanceType.Failure) } },
                m_resultSegmentIdVar = new NodeCanvas.Framework.BBParameter<string> { name = "segment" },
                // as a saved task has them: off
                m_invertVoice = false,
                m_suppressVoice = false,
            })).ToArray();
            foreach (EncounterCard card in wheels) CardTableScene.Board(card, ("segment", typeof(string)));
            CardTableScene.CreateChallenge(wheels);
            // the dungeon's easy spin: a turn a second, stopping in a second
            WheelSpinDifficulty spin = CardTableScene.Prefab<WheelSpinDifficulty>("spin_easy");
            Boot.Set(spin, "m_id", spin.name);
            Boot.Set(spin, "m_assetGuid", spin.name);
            Boot.Set(spin, "m_turnDuration", 1f);
            Boot.Set(spin, "m_outDuration", 1f);
            AssetManager.Instance.WheelSpinDifficulties.Add(spin);
            WheelSpinDifficultyLink easy = new WheelSpinDifficultyLink();
            easy.Set(spin);
            Boot.Set(Challenge.Instance.Dungeon, "m_easyWheelSpinLink", easy);
            EnterMap();
            List<string> done = new List<string>();
            List<ChanceType> chances = new List<ChanceType>();
            WheelSpinTask.OnCompleted = a_task =>
            {
                done.Add(a_task.blackboard.GetValue<string>("segment"));
                chances.Add(((ChanceCard)a_task.Result).ChanceType);
            };
            MapLayoutSlot next = Map.Instance.MapLayout.GetSlot(Map.Instance.MapLayout.Entry.GridPosition + Vector2.right);

            Assert.True(Press(next.Selectable));
            WheelOfFortune wheel = DeckManager.Instance.WheelSpinContainer.GetComponent<WheelOfFortune>();
            // Two segments of two cards each make four cards on the wheel.
            Until(() => DeckManager.Instance.WheelSpinContainer.Cards.Count == 4);
            // Right after the deal the wheel is not at full speed, so Select is refused.
            Assert.False(Press(wheel.SelectableGroup.DefaultSelectable));
            Until(() => wheel.SelectableGroup.Selection.SelectedGroup == wheel.SelectableGroup);
            Frames(0.5f);
            Assert.True(Press(wheel.SelectableGroup.DefaultSelectable));
            Until(() => done.Count == 1 && MapFocused());
            // The segment id must match the card: a success card means "win" and a failure means
            // "lose".
            Assert.Equal(new[] { chances[0] == ChanceType.Success ? "win" : "lose" }, done);
        }

        // A dice encounter, played on a pad: the dice are gathered in the hand; Select does nothing until the stick
        // pulls the catapult back, then throws them; the dice settle, their sides up are the total, and Select
        // continues to the map.
        [Fact]
        public void DiceRollThrowsTheDiceAndTotalsThem()
        {
            CardTableScene.Build();
            InControl.InputDevice pad = new InControl.InputDevice("pad");
            InControl.InputManager.AttachDevice(pad);
            try
            {
                // the player plays on the pad: its stick nudged, the game takes it for the device in use
                pad.GetControl(InControl.InputControlType.LeftStickDown).Value = 1f;
                Frames(0.1f);
                pad.GetControl(InControl.InputControlType.LeftStickDown).Value = 0f;
                DiceRollTask Dice() => new DiceRollTask { m_target = 2 };
                CardTableScene.CreateChallenge(CardTableScene.EncounterCardPrefab("dice_a", Dice()), CardTableScene.EncounterCardPrefab("dice_b", Dice()));
                EnterMap();
                List<int> totals = new List<int>();
                DiceRollTask.OnCompleted = a_task => totals.Add(a_task.Result);
                MapLayoutSlot next = Map.Instance.MapLayout.GetSlot(Map.Instance.MapLayout.Entry.GridPosition + Vector2.right);
                DiceRoller roller = CardTable.Instance.DiceGame.DiceRoller;
                List<DiceRoller.State> states = new List<DiceRoller.State>();

                Assert.True(Press(next.Selectable));
                Until(() => DiceRollTask.RunningTask != null && roller.ActiveDice.Count > 0);
                // The handler is subscribed once the dice are out, so only the states of this roll
                // are listed.
                roller.OnSetState += states.Add;
                Until(() => states.Contains(DiceRoller.State.Catapault));
                UISelection hand = roller.SelectableGroup.Selection;
                // This Select comes with the stick at rest, so the dice must not be thrown and
                // Ready never comes in the half second.
                hand.OnSelect();
                Frames(0.5f);
                Assert.DoesNotContain(DiceRoller.State.Ready, states);
                pad.GetControl(InControl.InputControlType.LeftStickDown).Value = 1f;
                Frames(0.5f);
                // Select while the stick holds the catapult back throws the dice; the stick is let
                // go afterwards.
                hand.OnSelect();
                pad.GetControl(InControl.InputControlType.LeftStickDown).Value = 0f;
                Until(() => DiceRollTask.RunningTask.Result > 0 && roller.SelectableGroup.Selection.SelectedGroup == roller.SelectableGroup);
                int total = roller.ActiveDice.Sum(d => d.Value);
                // The task's result is the sum of the dice's values.
                Assert.Equal(total, DiceRollTask.RunningTask.Result);
                roller.SelectableGroup.Selection.OnSelect();
                Until(() => totals.Count == 1 && MapFocused());
                Assert.Equal(new[] { total }, totals);
            }
            finally
            {
                // The pad is detached even when an assert fails, so no later test sees it.
                InControl.InputManager.DetachDevice(pad);
            }
        }

        // Choosing a challenge on the challenge map, as a player with a pad does: the pad hovers its menu's section (the
        // campaign's), which deals the set's challenge cards, gives the pins the selection and hovers the first story's
        // tab, whose Select opens the deck builder (its challenge card dealt); Cancel there goes back to the map, where
        // the pin of a challenge that is not the story's is refused and the other story's pin opens it again. Its start
        // button with no companion chosen (the dungeon needs one) shows a warning, which the player closes, and starts
        // nothing. The player chooses the companion mode, puts a companion in its empty slot (the pad's stick onto it,
        // then Select), then another in its place (a dungeon of one companion); the start button on the nav bar starts the
        // challenge with that companion through its setup to the map, which is dealt.
        [Fact]
        public void ChoosingAChallengeOpensTheDeckBuilderAndStartsIt()
        {
            CardTableScene.Build();
            CardTableScene.Scene<CardTableChallengeProps>();
            ChallengeCard first = ChallengeManager.Instance.FirstCampaignChallengeCard;
            ChallengeCard[] stories = new[] { "challenge_story", "challenge_story2" }.Select(id =>
            {
                ChallengeCard story = CardTableScene.CardPrefab<ChallengeCard>(id);
                story.ChallengePrefab = CardTableScene.Prefab<Challenge>(id);
                story.ChallengePrefab.Data.Id = id;
                story.ChallengePrefab.Data.Story = true;
                // Only the second story is scored, so only it has high scores to show later in the
                // test.
                Boot.Set(story, "m_isScored", id == "challenge_story2");
                return story;
            }).ToArray();
            // the two stories' one dungeon, equipment and encounters
            CardTableScene.Furnish(stories[0].ChallengePrefab, CardTableScene.EncounterCardPrefab("food"), CardTableScene.EncounterCardPrefab("gold"));
            // The second story shares the first's dungeon, equipment and encounter deck as the
            // same objects.
            foreach (string f in new[] { "m_dungeonPrefab", "m_defaultEquipmentLink", "m_localDecks" })
                Boot.Set(stories[1].ChallengePrefab, f, typeof(Challenge).GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(stories[0].ChallengePrefab));
            // The tier's order is the first campaign card, then the two stories. The pins follow
            // it: pins[0] is the first, and pins[1] and pins[2] are the stories.
            Boot.Set(ChallengeManager.Instance.ChallengeSet.ChallengeTiers.First(), "m_challengeCardLinks", new[] { first }.Concat(stories).Select(c => new CardLink(c)).ToList());
            // two companions the player has won in the first story, each of its own kind
            foreach ((string id, CompanionType type) in new[] { ("boar", CompanionType.Colbjorn), ("wolf", CompanionType.Ariadne) })
                CardTableScene.Companion(id, type, stories[0]);
            ChallengeMap map = ChallengeMap.Instance;
            ChallengeMapLocation[] pins = CardTableScene.Pins(new[] { first }.Concat(stories).ToArray());
            // the start screen's menus up (the player's pad touched there), then the challenge map's over them: no pin
            // answers until a section is chosen; the pad hovers the section's button, which shows its challenges, then
            // the nav's tab of the first not yet played (the first story)
            Until(() => MenuManager.Instance.CurrentMenu(MenuManager.StackPriority.Primary).name == "StartScreenReady");
            PadPress(InControl.InputControlType.DPadDown);
            TheGame.Instance.SetActiveGameState<GameState_ChallengeMap>();
            List<string> left = new List<string>();
            TheGame.Instance.OnGameStateExited += a_state => left.Add(a_state.GetType().Name);
            // No section is chosen yet, so a pin does not answer.
            Assert.False(Press(pins[1].Selectable));
            UISelection main = UIChallengeMapMenu.Instance.SelectableGroup.Selection;
            Until(() => main.HoveredObject?.GetComponent<UIChallengeNavTab>() != null);
            Assert.True(UIChallengeMapMenu.Instance.GridSelectableGroup.Selectables.Single().GetComponent<UIChallengeMapMenuButton>().IsSelected);
            Assert.Equal("challenge_story", main.HoveredObject.GetComponent<UIChallengeNavTab>().ChallengeCardPrefab.CardData.Id);
            Assert.Equal(new[] { "challenge_first", "challenge_story", "challenge_story2" }, map.ChallengeCardContainer.Cards.Select(c => c.CardData.Id));
            bool DeckBuilderOpen() => DeckBuilder.Instance.ModeSelectableGroup.Selection.SelectedGroup == DeckBuilder.Instance.ModeSelectableGroup;

            // the pad's Select on the story's tab opens the deck builder
            PadPress(InControl.InputControlType.Action1);
            Until(DeckBuilderOpen);
            Assert.Equal("challenge_story", Challenge.Instance.Card.CardData.Id);
            Assert.Contains(Challenge.Instance.Card, DeckBuilder.Instance.ChallengeContainer.Cards);
            // the player points at the companion mode's deck and presses Cancel
            CompanionDeckBuilderMode mode = (CompanionDeckBuilderMode)DeckBuilder.Instance.VisibleModes.Single();
            Assert.True(UISelection.TryHover(mode.Deck.Selectable));
            Assert.True(Boot.Press("Cancel"));
            Until(() => UIChallengeMapMenu.Instance.SelectableGroup.Selection.LockedGroup == UIChallengeMapMenu.Instance.SelectableGroup);
            // pins[0] is not a story's pin, so it is refused; pins[2], the second story, opens it.
            Assert.False(Press(pins[0].Selectable));
            Assert.True(Press(pins[2].Selectable));
            Until(DeckBuilderOpen);
            Assert.Equal("challenge_story2", Challenge.Instance.Card.CardData.Id);
            // the start button (F3, the pad's third action) with no companion chosen for a dungeon that needs one: the
            // warning shows, its button closes it, and the challenge is not started
            MenuStack dialogues = MenuManager.Instance.GetStack(MenuManager.StackPriority.Dialogue);
            PadPress(InControl.InputControlType.Action3);
            Until(() => dialogues.CurrentMenu() is Dialogue);
            Assert.True(Press(dialogues.CurrentMenu().GetComponentInChildren<UIDialogueButton>().Selectable));
            Until(() => dialogues.CurrentMenu() == null);
            // No game state was left, so the challenge did not start.
            Assert.Empty(left);

            // the companion mode: its slots list the two companions, the player's deck of one is empty
            Assert.True(Press(mode.Deck.Selectable));
            Until(() => mode.CardPool.All(c => c.Container != mode.Deck.CardPoolContainer) && DeckBuilder.Instance.BrowserSelectableGroup.Selection.LockedGroup == DeckBuilder.Instance.BrowserSelectableGroup);
            // the scored story's high scores (F1, the pad's Back): the score menu shows its close button alone, hovered; the
            // pad's Select closes it, back to the companion mode, which answers the pad again
            Menu scores = MenuManager.Instance.ScoreMenu;
            PadPress(InControl.InputControlType.Back);
            Until(() => scores.gameObject.activeSelf && !MenuManager.Instance.IsTransitioning);
            // The close button is the score menu's only selectable.
            Assert.Equal(new[] { "ScoresClose" }, scores.GetComponentsInChildren<UISelectable>().Select(s => s.name));
            Assert.Equal("ScoresClose", UISelectionManager.GetSelection(SelectionCategory.Dialogue).HoveredObject.name);
            PadPress(InControl.InputControlType.Action1);
            Until(() => !scores.gameObject.activeSelf);
            Assert.True(!scores.gameObject.activeSelf && DeckBuilder.Instance.BrowserSelectableGroup.Selection.IsValid);
            Assert.Empty(mode.PlayerDeckContainer.Cards);
            Card wolf = mode.CardPool.Single(c => c.CardData.Id == "wolf"), boar = mode.CardPool.Single(c => c.CardData.Id == "boar");
            // the first slot's companion hovered; the stick onto the next slot's, and the pad's Select puts that one in
            // the deck
            UISelection selection = boar.Selectable.Selection;
            Assert.Same(boar.Selectable, selection.HoveredObject);
            // One stick press moves the hover from boar's slot to wolf's.
            PadPress(InControl.InputControlType.LeftStickRight);
            Assert.Same(wolf.Selectable, selection.HoveredObject);
            PadPress(InControl.InputControlType.Action1);
            Until(() => wolf.Container == mode.PlayerDeckContainer);
            Assert.Equal(new[] { "wolf" }, Challenge.Instance.PlayerDeckData.CompanionCardData.Select(d => d.Id));
            // The deck holds one companion, so boar takes wolf's place.
            Assert.True(Press(boar.Selectable));
            Until(() => boar.Container == mode.PlayerDeckContainer && wolf.Container != mode.PlayerDeckContainer);
            Assert.Equal(new[] { "boar" }, Challenge.Instance.PlayerDeckData.CompanionCardData.Select(d => d.Id));

            // back to the modes by the pad's Cancel (its second action), a companion hovered, and the player presses
            // the start button (F3, the pad's third action)
            Assert.IsType<CompanionCard>(UISelectionManager.GetSelection(SelectionCategory.Main).HoveredObject.GetComponent<Card>());
            PadPress(InControl.InputControlType.Action2);
            Until(DeckBuilderOpen);
            PadPress(InControl.InputControlType.Action3);
            Until(() => TheGame.Instance.ActiveGameState is GameState_Map && MapDealt());
            // the map left for the challenge's setup, which went straight on into the map: its row of slots dealt
            Assert.Equal(new[] { "GameState_ChallengeMap", "GameState_ChallengeSetup" }, left);
            Assert.Equal(new[] { 1, 1, 1 }, Map.Instance.MapLayout.Slots.Select(s => s.Cards.Count));
            // One attempt is counted, for this start.
            Assert.Equal(1, Challenge.Instance.Data.TimesAttempted);
            Assert.Equal(new[] { "boar" }, Challenge.Instance.PlayerDeckData.CompanionCardData.Select(d => d.Id));
        }
    }
}
