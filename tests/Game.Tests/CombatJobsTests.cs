using System;
using InControl;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Host.Boot;

namespace Game.Tests
{
    // Combat's jobs on a level built as the editor would (the level scene and the player's and enemies' prefabs are
    // not written): only the objects, fields and assets the jobs look up, prefabs under an inactive root.
    [Collection("EngineLoop")]
    public class CombatJobsTests
    {
        private GameObject m_assets;

        private T Make<T>(Transform a_parent, string a_name) where T : Component
        {
            GameObject go = new GameObject(a_name);
            go.transform.SetParent(a_parent ?? m_assets.transform);
            return (T)EditorDefaults(go.AddComponent<T>());
        }

        // A scene object as saved: its serialized fields set before it wakes.
        private static T Live<T>(string a_name) where T : Component
        {
            GameObject go = new GameObject(a_name);
            go.SetActive(false);
            T component = (T)EditorDefaults(go.AddComponent<T>());
            go.SetActive(true);
            return component;
        }

        private static T Add<T>(Component a_on) where T : Component
        {
            return (T)EditorDefaults(a_on.gameObject.AddComponent<T>());
        }

        // A model with an animator playing the given controller and reporting its events and moves.
        private Model MakeModel(RuntimeAnimatorController a_controller)
        {
            Model model = Make<Model>(null, "Model");
            model.Animator = Add<Animator>(model);
            model.Animator.runtimeAnimatorController = a_controller;
            Add<AnimatorEvents>(model.Animator);
            Add<AnimatorMove>(model.Animator);
            return model;
        }

        private static AnimationClip Clip(string a_name, float a_length, params (float time, string what)[] a_events)
        {
            AnimationClip clip = new AnimationClip { name = a_name, length = a_length };
            foreach ((float time, string what) in a_events)
                clip.AddEvent(new AnimationEvent { functionName = "OnEvent", time = time, stringParameter = what });
            return clip;
        }

        // The game's Game class (this namespace hides its name).
        private static readonly Type s_game = typeof(GameState).Assembly.GetType("Game");
        private Component m_game;

        private void Enter<T>() where T : GameState
        {
            s_game.GetMethod("SetActiveGameState").MakeGenericMethod(typeof(T)).Invoke(m_game, null);
        }

        // The first scene's part that combat looks up: the game with its level states, input, strings.
        private void BuildGame()
        {
            Stop(); // other tests' objects out of the scene
            s_game.GetField("IsDevRun").SetValue(null, true);
            m_assets = new GameObject("Assets");
            m_assets.SetActive(false);
            new GameObject("InControl").AddComponent<InControlManager>();
            new GameObject("Strings").AddComponent<GlobalStrings>();
            Live<Fentera.InputManager>("Input");
            Live<Fentera.Settings.SettingsManager>("Settings");

            GameObject root = new GameObject("Game");
            root.SetActive(false);
            m_game = root.AddComponent(s_game);
            GameState[] states = { Make<GameState_Level_Play>(root.transform, "Play"), Make<GameState_Level_Pause>(root.transform, "Pause") };
            Set(m_game, "m_gameStates", states);
            Set(m_game, "m_initialGameState", states[0]);
            root.SetActive(true);
            new GameObject("Actors").AddComponent<ActorManager>();
            new GameObject("Combat").AddComponent<CombatManager>();
            new GameObject("PlayerCamera", typeof(Camera)).AddComponent<Fentera.Cameras.PlayerCamera>();
        }

        // The level: a spawn set with the player's spawn, as the dev run opens it (LevelManager awake, no pre-load).
        private void BuildLevel()
        {
            CombatEffect.CanProcess = true; // as GameState_Level_In's LoadLevel sets it
            new GameObject("Levels").AddComponent<LevelManager>();
            Live<AIManager>("AI");
            GameObject go = new GameObject("Level");
            go.SetActive(false);
            SpawnSet spawns = new SpawnSet { PlayerSpawn = new GameObject("PlayerSpawn").transform, EnemyAISpawns = new Transform[0], FriendlyAISpawns = new Transform[0] };
            Set(EditorDefaults(go.AddComponent<Level>()), "m_spawnSets", new[] { spawns });
            go.SetActive(true);
        }

        // The player: its customisation as cached (gender set with the model, ethnicity, style, animator controller),
        // its controller's prefab (actor and behaviour tree, inventory, combat with one attack), made by Player.
        private PlayerController BuildPlayer(params Fentera.Action[] a_actions)
        {
            Player player = Make<Player>(null, "Player");
            OwnChildren(player);
            player.transform.SetParent(null);
            PlayerCustomisation customisation = (PlayerCustomisation)typeof(Player).GetField("m_customisation", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(player);

            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            controller.AddState(Clip("Idle", 1f), null, "Idle");
            foreach (string attack in new[] { "Attack1", "Attack2", "Attack3" })
            {
                controller.AddState(Clip(attack, 0.5f, (0.2f, "hit")), attack, attack + "_Out");
                controller.AddState(Clip(attack + "_Out", 0.3f), null, "Idle");
            }
            PlayerGenderSet gender = Make<PlayerGenderSet>(null, "Gender");
            Model model = MakeModel(controller);
            Add<PlayerSkin>(model);
            Set(gender, "m_modelPrefab", model);
            Set(customisation, "m_genderSet", gender);
            Set(customisation, "m_ethnicitySet", Make<PlayerEthnicitySet>(null, "Ethnicity"));
            Set(customisation, "m_styleSet", Make<PlayerStyleSet>(null, "Style"));
            Set(customisation, "m_animatorController", controller);
            player.MaxHealth.Init(100f);
            player.Health.Init(100f);
            player.DefenceTotal.Init(0f);
            player.InventoryData.Weapon = new Weapon.Data { Prefab = Make<WeaponRef>(null, "Sword") };

            BehaviourTree tree = MakeTree(a_actions);

            // Two combo tiers: the first's two attacks, then the final tier's after two hits.
            PlayerCombat combat = Make<PlayerCombat>(null, "Combat");
            PlayerCombatTier first = Make<PlayerCombatTier>(combat.transform, "Tier0"), final = Make<PlayerCombatTier>(combat.transform, "Tier1");
            final.HitCount = 2;
            Set(combat, "m_initialAttack", MakeAttack(first, "Attack1", 30f));
            MakeAttack(first, "Attack2", 30f);
            MakeAttack(final, "Attack3", 50f);

            GameObject go = new GameObject("PlayerController");
            go.transform.SetParent(m_assets.transform);
            Add<Targetable>(go.transform).Team = TeamType.Player;
            Add<Destroyable>(go.transform);
            Add<NavMeshAgent>(go.transform);
            Add<AITarget>(go.transform);
            Actor actor = Add<Actor>(go.transform);
            Set(actor, "m_behaviourTreePrefab", tree);
            Set(actor, "m_canConsumeInput", true);
            PlayerController prefab = Add<PlayerController>(go.transform);
            Set(prefab, "m_combatPrefab", combat);
            Set(prefab, "m_delayedInitModel", true);
            OwnChildren(prefab);

            player.InstantiatePlayerController(prefab);
            return PlayerController.Instance;
        }

        private PlayerCombatAttack MakeAttack(PlayerCombatTier a_tier, string a_animation, float a_damage)
        {
            PlayerCombatAttack attack = Make<PlayerCombatAttack>(a_tier.transform, a_animation);
            Set(attack, "m_animation", a_animation);
            Set(Make<CombatEffectDamage>(attack.transform, "Damage"), "m_amount", a_damage);
            return attack;
        }

        private T MakeAction<T>(string a_name, InputButton a_button) where T : Fentera.Action
        {
            T action = Make<T>(null, a_name);
            Add<ActionRef>(action);
            ConditionAND entry = Make<ConditionAND>(action.transform, "Entry");
            ConditionInputButton press = Make<ConditionInputButton>(entry.transform, "Press");
            Set(press, "m_button", a_button);
            Set(press, "m_state", ConditionInputButton.ButtonState.Pressed);
            action.EntryCondition = entry;
            action.Categories = Fentera.Action.Category.UpperBody | Fentera.Action.Category.LowerBody;
            return action;
        }

        // An enemy as its prefab is made: targetable on the enemy team, health, an actor running the given actions,
        // an AI controller with a model whose animator plays the given states.
        private Destroyable MakeEnemy(string a_name, Vector3 a_position, RuntimeAnimatorController a_animations, params Fentera.Action[] a_actions)
        {
            GameObject go = new GameObject(a_name);
            go.transform.SetParent(m_assets.transform);
            Add<Targetable>(go.transform).Team = TeamType.Enemy;
            Add<Destroyable>(go.transform);
            Add<NavMeshAgent>(go.transform);
            Set(Add<Actor>(go.transform), "m_behaviourTreePrefab", MakeTree(a_actions));
            AIController ai = Add<AIController>(go.transform);
            Set(ai, "m_modelPrefab", MakeModel(a_animations ?? new RuntimeAnimatorController()));
            Set(ai, "m_effectSet", Make<EffectSet>(go.transform, "Effects"));
            Make<Fentera.Cameras.CameraTarget>(go.transform, "CameraTarget");
            GameObject enemy = UnityEngine.Object.Instantiate(go, a_position, Quaternion.identity);
            enemy.transform.SetParent(null);
            return enemy.GetComponent<Destroyable>();
        }

        private BehaviourTree MakeTree(Fentera.Action[] a_actions)
        {
            BehaviourTree tree = Make<BehaviourTree>(null, "Tree");
            ActionTree actions = Make<ActionTree>(tree.transform, "Actions");
            actions.Actions = a_actions;
            foreach (Fentera.Action action in a_actions) action.transform.SetParent(actions.transform);
            Set(tree, "m_defaultActionTree", actions);
            return tree;
        }

        private static void Frames(int a_count)
        {
            for (int i = 0; i < a_count; i++) EngineLoop.Step(0.05f);
        }

        // Attack (the pad's Action3) is pressed twice, then once more while paused: each press in play starts one
        // melee attack, whose clip's "hit" event lands the attack's damage on the enemy in front; holding does not
        // repeat it, and the press while paused is refused.
        [Fact]
        public void AttackStartsOnlyOnAPressAndHitsOnItsClipsHitEvent()
        {
            BuildGame();
            InputDevice pad = new InputDevice("pad");
            InControl.InputManager.AttachDevice(pad);
            Frames(3);
            BuildLevel();
            Actor actor = BuildPlayer(MakeAction<ActionMelee>("Melee", InputButton.Attack)).GetComponent<Actor>();
            Destroyable enemy = MakeEnemy("Enemy", new Vector3(0f, 0f, 2f), null);
            InputControl attack = pad.GetControl(InputControlType.Action3);
            Frames(10);
            Assert.Empty(actor.RunningActions);

            attack.Value = 1f;
            Frames(2);
            Assert.NotNull(actor.GetRunningAction<ActionMelee>());
            Frames(20);
            Assert.Equal(70f, enemy.CurrentHealth);
            Assert.Empty(actor.RunningActions);
            attack.Value = 0f;
            Frames(2);
            attack.Value = 1f;
            Frames(22);
            Assert.Equal(40f, enemy.CurrentHealth);

            attack.Value = 0f;
            Frames(2);
            Enter<GameState_Level_Pause>();
            attack.Value = 1f;
            Frames(20);
            Assert.Empty(actor.RunningActions);
            Assert.Equal(40f, enemy.CurrentHealth);

            InControl.InputManager.DetachDevice(pad);
            s_game.GetField("IsDevRun").SetValue(null, false);
            Stop();
        }

        // Two enemies target the player and swing (their "Melee" clip's "hit" event): the one within reach lands
        // its 25 damage a swing (about one a second), the one out of reach (8 m) misses; once the near one is dead, no more hits land.
        [Fact]
        public void EnemiesTargetThePlayerAndOnlyTheOneInReachHitsHim()
        {
            BuildGame();
            Frames(3);
            BuildLevel();
            Destroyable player = BuildPlayer().GetComponent<Destroyable>();
            RuntimeAnimatorController animations = new RuntimeAnimatorController();
            animations.AddState(Clip("Idle", 1f), null, "Idle");
            animations.AddState(Clip("Melee", 1f, (0.3f, "hit")), "Melee", "Idle");
            Fentera.Action[] Brain()
            {
                ActionTargetAI target = Make<ActionTargetAI>(null, "Target");
                Add<ActionRef>(target);
                ActionMeleeAI melee = Make<ActionMeleeAI>(null, "Melee");
                Add<ActionRef>(melee);
                melee.Categories = Fentera.Action.Category.UpperBody | Fentera.Action.Category.LowerBody;
                Set(Make<CombatEffectDamage>(melee.transform, "Damage"), "m_amount", 25f);
                return new Fentera.Action[] { target, melee };
            }
            Destroyable near = MakeEnemy("Near", new Vector3(0f, 0f, 2f), animations, Brain());
            MakeEnemy("Far", new Vector3(8f, 0f, 0f), animations, Brain());

            Frames(30);
            Assert.Equal(75f, player.CurrentHealth);
            Frames(30);
            Assert.Equal(25f, player.CurrentHealth);

            // A dead enemy swings no more: the far one alone is left, and it cannot reach.
            near.CurrentHealth = 0f;
            Frames(60);
            Assert.Equal(25f, player.CurrentHealth);

            s_game.GetField("IsDevRun").SetValue(null, false);
            Stop();
        }
    }
}
