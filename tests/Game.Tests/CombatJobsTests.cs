extern alias GameLib;
using System;
using InControl;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Host.Boot;
using TheGame = GameLib::Game;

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
            return Child<T>(a_parent ?? m_assets.transform, a_name);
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

        private TheGame m_game;

        private void Enter<T>() where T : GameState
        {
            m_game.SetActiveGameState<T>();
        }

        private GameState Active()
        {
            return m_game.ActiveGameState;
        }

        // The first scene's part that combat looks up: the game with its level states, input, strings, bundles, profile,
        // asset libraries, the player's camera.
        private void BuildGame()
        {
            Stop(); // other tests' objects out of the scene
            TheGame.IsDevRun = true;
            m_assets = new GameObject("Assets");
            m_assets.SetActive(false);
            new GameObject("InControl").AddComponent<InControlManager>();
            new GameObject("Strings").AddComponent<GlobalStrings>();
            RunEndTests.Manager<Fentera.InputManager>();
            RunEndTests.Manager<Fentera.Settings.SettingsManager>();

            GameObject root = new GameObject("Game");
            root.SetActive(false);
            m_game = root.AddComponent<TheGame>();
            GameState[] states = { Make<GameState_Level_Play>(root.transform, "Play"), Make<GameState_Level_Pause>(root.transform, "Pause"), Make<GameState_Level_In>(root.transform, "In"), Make<GameState_Level_Out>(root.transform, "Out") };
            Set(m_game, "m_gameStates", states);
            Set(m_game, "m_initialGameState", states[0]);
            root.SetActive(true);
            new GameObject("Actors").AddComponent<ActorManager>();
            new GameObject("Combat").AddComponent<CombatManager>();
            RunEndTests.Manager<AssetBundleManager>();
            RunEndTests.Manager<ProfileManager>().Reset(); // none saved
            RunEndTests.Manager<ModManager>();
            RunEndTests.Manager<AssetManager>();
            new GameObject("PlayerCamera", typeof(Camera)).AddComponent<Fentera.Cameras.PlayerCamera>();
        }

        // The level: a spawn set with the player's spawn, as the dev run opens it (LevelManager awake, no pre-load).
        private void BuildLevel()
        {
            CombatEffect.CanProcess = true; // as GameState_Level_In's LoadLevel sets it
            new GameObject("Levels").AddComponent<LevelManager>();
            RunEndTests.Manager<AIManager>();
            GameObject go = new GameObject("Level");
            go.SetActive(false);
            SpawnSet spawns = new SpawnSet { PlayerSpawn = new GameObject("PlayerSpawn").transform, EnemyAISpawns = new Transform[0], FriendlyAISpawns = new Transform[0] };
            Level level = (Level)EditorDefaults(go.AddComponent<Level>());
            Set(level, "m_spawnSets", new[] { spawns });
            Set(level, "m_levelSettings", Make<LevelSettings>(null, "Settings"));
            go.AddComponent<CombatEncounterDescriptor>();
            go.SetActive(true);
        }

        // The player as the level opens with him: his controller made by Player, equipped as GameState_Level_In does.
        private PlayerController BuildPlayer(params Fentera.Action[] a_actions)
        {
            return SpawnPlayer(MakePlayer(a_actions));
        }

        private PlayerController SpawnPlayer(PlayerController prefab)
        {
            Frames(10); // the customisation's cache loads, a frame a load
            Player.Instance.InstantiatePlayerController(prefab);
            Inventory inventory = PlayerController.Instance.Inventory;
            inventory.CreateArmour();
            inventory.CreateShield();
            inventory.CreateWeapon();
            return PlayerController.Instance;
        }

        // The player: his customisation's assets in the bundles (cached by Player.Init), his camera's prefab and his
        // controller's (actor and behaviour tree, inventory, combat with its attacks), the latter in the "player" bundle.
        private PlayerController MakePlayer(Fentera.Action[] a_actions, Player a_player = null)
        {
            Player player = a_player ?? Make<Player>(null, "Player");
            OwnChildren(player);
            player.transform.SetParent(null);
            PlayerCustomisation customisation = player.Customisation;
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            controller.AddState(Clip("Idle", 1f), null, "Idle");
            controller.AddState(Clip("Block", 1f), "Block", null);
            controller.AddState(Clip("BlockEnd", 0.2f), "BlockEnd", "Idle");
            controller.AddState(Clip("Dodge", 1f), "Dodge", "Dodge_Out");
            controller.AddState(Clip("Dodge_Out", 0.3f), null, "Idle");
            controller.AddState(Clip("Spawn", 0.5f), "Spawn", "Idle");
            controller.AddState(Clip("Snared", 1f), "Snared", null);
            controller.AddState(Clip("Snared_Out", 0.3f), "Snared_Out", "Idle");
            AnimationClip walk = Clip("Walk", 1f);
            walk.averageSpeed = new Vector3(0f, 0f, 1.5f);
            controller.AddState(walk, "Move", "Walk");
            foreach (string attack in new[] { "Attack1", "Attack2", "Attack3", "Bash", "Ability" })
            {
                controller.AddState(Clip(attack, 0.5f, (0.2f, "hit")), attack, attack + "_Out");
                controller.AddState(Clip(attack + "_Out", 0.3f), null, "Idle");
            }

            // The customisation's assets, in the bundles its cache loads them from (the profile's defaults: male,
            // first ethnicity, style and colour): the gender set with the model and the one-handed animations.
            PlayerGenderSet gender = Make<PlayerGenderSet>(null, "Gender");
            Model model = MakeModel(controller);
            Add<PlayerSkin>(model);
            Set(gender, "m_modelPrefab", model);
            Set(gender, "m_caucasianEthnicitySet", Bundle("Ethnicity", Make<PlayerEthnicitySet>(null, "Ethnicity").gameObject));
            Set(gender, "m_styleSets", new[] { Bundle("Style", Make<PlayerStyleSet>(null, "Style").gameObject) });
            Set(gender, "m_colourSets", new[] { Bundle("Colour", Make<PlayerColourSet>(null, "Colour").gameObject) });
            Set(gender, "m_oneHandedAnimatorController", Bundle("Animations", controller));
            Set(gender, "m_dualWieldingAnimatorController", "player:Animations");
            Set(customisation, "m_maleGenderSet", Bundle("Gender", gender.gameObject));
            player.MaxHealth.Init(100f);
            player.Health.Init(100f);
            player.DefenceTotal.Init(0f);

            // The equipment: a sword whose ability is a 60 damage strike with a 5 s cooldown, a shield, armour.
            Weapon weapon = Make<Weapon>(null, "Weapon");
            AbilityMelee ability = Add<AbilityMelee>(weapon);
            Set(ability, "m_cooldown", 5f);
            Set(ability, "m_attack", MakeAttack(ability.transform, "Ability", 0f));
            Set(Make<CombatEffectDamage>(ability.transform, "Damage"), "m_amount", 60f);
            Armour armour = Make<Armour>(null, "Armour");
            Set(armour, "m_maleModelPrefab", Bundle("MailModel", Make<Model>(null, "MailModel").gameObject));
            WeaponRef sword = Make<WeaponRef>(null, "Sword");
            ShieldRef buckler = Make<ShieldRef>(null, "Buckler");
            ArmourRef mail = Make<ArmourRef>(null, "Mail");
            Set(sword, "m_weapon", Bundle("Sword", weapon.gameObject));
            Set(buckler, "m_shield", Bundle("Buckler", Make<Shield>(null, "Shield").gameObject));
            Set(mail, "m_armour", Bundle("Mail", armour.gameObject));
            EquipmentCard swordCard = Make<EquipmentCard>(null, "SwordCard"); // the card the combat stats tally kills to
            Set(swordCard, "m_cardData", new Fentera.Data.CardData { Id = "sword" });
            swordCard.Equipment = sword;
            Add<MotionController>(swordCard);
            player.InventoryData.Weapon = new Weapon.Data { Prefab = sword, Card = swordCard };
            player.InventoryData.Shield = new Shield.Data { Prefab = buckler };
            player.InventoryData.Armour = new Armour.Data { Prefab = mail };
            customisation.Clear(); // a booted player's cache reloads them
            player.Init(); // as GameState_Init does: the customisation's cache loads them

            BehaviourTree tree = MakeTree(a_actions);

            // Two combo tiers: the first's two attacks, then the final tier's after two hits.
            PlayerCombat combat = Make<PlayerCombat>(null, "Combat");
            PlayerCombatTier first = Make<PlayerCombatTier>(combat.transform, "Tier0"), final = Make<PlayerCombatTier>(combat.transform, "Tier1");
            final.HitCount = 2;
            Set(combat, "m_initialAttack", MakeAttack(first.transform, "Attack1", 30f));
            MakeAttack(first.transform, "Attack2", 30f);
            MakeAttack(final.transform, "Attack3", 50f);
            Make<PlayerCombatProne>(combat.transform, "Prone");
            PlayerCombatFlurry flurry = Make<PlayerCombatFlurry>(combat.transform, "Flurry");
            Set(flurry, "m_finisherAttack", MakeAttack(flurry.transform, "Attack3", 50f));
            Set(flurry, "m_finisherAttackAlt", MakeAttack(flurry.transform, "Attack3", 50f));
            Set(combat, "m_stunAttack", MakeAttack(combat.transform, "Bash", 10f));
            Set(combat, "m_noTargetStunAttack", MakeAttack(combat.transform, "Bash", 10f));

            GameObject go = ChildObject(m_assets.transform, "PlayerController");
            Add<Targetable>(go.transform).Team = TeamType.Player;
            Add<Destroyable>(go.transform);
            Add<NavMeshAgent>(go.transform);
            Add<AITarget>(go.transform);
            Actor actor = Add<Actor>(go.transform);
            Set(actor, "m_behaviourTreePrefab", tree);
            Set(actor, "m_canConsumeInput", true);
            PlayerController prefab = Add<PlayerController>(go.transform);
            prefab.BlockedDamageMultiplier = 0.2f;
            Set(prefab, "m_combatPrefab", combat);
            Set(prefab, "m_combatPrefabDualWielding", combat);
            Set(prefab, "m_delayedInitModel", true);
            OwnChildren(prefab);

            Set(player, "m_playerControllerPrefab", Bundle("PlayerController", go));
            Fentera.Cameras.PlayerCamera camera = Make<Fentera.Cameras.PlayerCamera>(null, "PlayerCamera");
            Set(camera, "m_camera", camera.gameObject.AddComponent<Camera>());
            Add<Fentera.PostProcess.WorldDarken>(camera);
            Set(player, "m_playerCameraPrefab", camera);
            return prefab;
        }

        private PlayerCombatAttack MakeAttack(Transform a_parent, string a_animation, float a_damage)
        {
            PlayerCombatAttack attack = Make<PlayerCombatAttack>(a_parent, a_animation);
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
            GameObject enemy = UnityEngine.Object.Instantiate(EnemyPrefab(a_name, a_animations, a_actions), a_position, Quaternion.identity);
            enemy.transform.SetParent(null);
            return enemy.GetComponent<Destroyable>();
        }

        private GameObject EnemyPrefab(string a_name, RuntimeAnimatorController a_animations, params Fentera.Action[] a_actions)
        {
            GameObject go = ChildObject(m_assets.transform, a_name);
            Add<Targetable>(go.transform).Team = TeamType.Enemy; // a companion's prefab is on the player's
            Add<Destroyable>(go.transform);
            Add<NavMeshAgent>(go.transform);
            Add<AITarget>(go.transform); // the other side's AI target it
            Set(Add<Actor>(go.transform), "m_behaviourTreePrefab", MakeTree(a_actions));
            AIController ai = Add<AIController>(go.transform);
            Set(ai, "m_modelPrefab", MakeModel(a_animations ?? new RuntimeAnimatorController()));
            Set(ai, "m_effectSet", Make<EffectSet>(go.transform, "Effects"));
            Make<Fentera.Cameras.CameraTarget>(go.transform, "CameraTarget");
            return go;
        }

        // The level's encounter as its descriptor holds it: a card whose spawner brings the AI of the given AIRef (in the
        // asset library, its prefab in a bundle) at the level's spawn point.
        private void AddSpawnerCard(TeamType a_team, string a_id, GameObject a_aiPrefab, Vector3 a_spawn, SpawnerCard a_card = null)
        {
            AddSpawnerCard(a_team, a_id, MakeSpawner(a_id, a_aiPrefab), a_spawn, a_card);
        }

        private void AddSpawnerCard(TeamType a_team, string a_id, AISpawner a_spawner, Vector3 a_spawn, SpawnerCard a_card = null)
        {
            SpawnerCard card = a_card ?? Make<MonsterCard>(null, a_id + "Card");
            card.AISpawnerPrefab = a_spawner;
            card.Team = a_team;
            CombatEncounterDescriptor.Instance.CombatEncounterData.SpawnerCards.Add(card);
            Level level = LevelManager.Instance.CurrentLevel;
            Transform point = new GameObject(a_id + "Spawn").transform;
            point.position = a_spawn;
            SpawnSet spawns = level.SpawnSets[0];
            if (a_team == TeamType.Enemy) spawns.EnemyAISpawns = new[] { point };
            else spawns.FriendlyAISpawns = new[] { point };
            level.SpawnSet = 0;
        }

        // A spawner prefab bringing the AI of the given AIRef (in the asset library, its prefab in a bundle).
        private AISpawner MakeSpawner(string a_id, GameObject a_aiPrefab)
        {
            AISpawnerSimple spawner = Make<AISpawnerSimple>(null, a_id + "Spawner");
            Set(spawner, "m_templates", new[] { MakeTemplate(a_id, a_aiPrefab, spawner) });
            return spawner;
        }

        // A spawner's template: the AI of the given AIRef at a source under the spawner.
        private AISpawner.Template MakeTemplate(string a_id, GameObject a_aiPrefab, AISpawner a_spawner)
        {
            Add<AI>(a_aiPrefab.transform);
            AIRef aiRef = Make<AIRef>(null, a_id);
            aiRef.AssetId = a_id;
            Set(aiRef, "m_assetGuid", a_id);
            Set(aiRef, "m_ai", Bundle(a_id, a_aiPrefab));
            AssetManager.Instance.AIRefs.Add(aiRef);
            CreatureRef creature = Make<CreatureRef>(null, a_id + "Creature"); // what the combat stats count kills by
            Set(creature, "m_assetGuid", creature.name);
            AssetManager.Instance.CreatureRefs.Add(creature);
            CreatureRefLink creatureLink = new CreatureRefLink();
            creatureLink.Set(creature);
            Set(aiRef, "m_creatureRefLink", creatureLink);
            AIRefLink link = new AIRefLink();
            link.Set(aiRef);
            AISpawner.Template template = new AISpawner.Template();
            Set(template, "m_refLink", link);
            template.Source = new GameObject("Source").transform;
            template.Source.SetParent(a_spawner.transform, false);
            return template;
        }

        // An enemy that targets the player and swings at him (its "Melee" clip's "hit" event lands 25 from within reach).
        private Destroyable MakeSwinger(string a_name, Vector3 a_position)
        {
            GameObject enemy = UnityEngine.Object.Instantiate(SwingerPrefab(a_name), a_position, Quaternion.identity);
            enemy.transform.SetParent(null);
            return enemy.GetComponent<Destroyable>();
        }

        // A swinger's locomotion blends a standing clip (at 0) and a 2 m/s walk (at the AI's walking speed, 1) by the move
        // action's MoveSpeed: a walker swings once within reach, and walks up by its move action till then.
        private GameObject SwingerPrefab(string a_name, bool a_walks = false)
        {
            RuntimeAnimatorController animations = new RuntimeAnimatorController();
            AnimationClip walk = Clip("Walk", 1f);
            walk.averageSpeed = new Vector3(0f, 0f, 2f);
            animations.AddBlendState("Locomotion", "MoveSpeed", (0f, Clip("Idle", 1f)), (1f, walk));
            animations.AddState(Clip("Melee", 1f, (0.3f, "hit")), "Melee", "Locomotion");
            ActionTargetAI target = Make<ActionTargetAI>(null, "Target");
            Add<ActionRef>(target);
            ActionMeleeAI melee = Make<ActionMeleeAI>(null, "Melee");
            Add<ActionRef>(melee);
            melee.Categories = Fentera.Action.Category.UpperBody | Fentera.Action.Category.LowerBody;
            Set(Make<CombatEffectDamage>(melee.transform, "Damage"), "m_amount", 25f);
            if (!a_walks) return EnemyPrefab(a_name, animations, target, melee);
            melee.EntryCondition = Make<ConditionAND>(melee.transform, "Entry");
            Set(Make<ConditionDistanceAngle>(melee.EntryCondition.transform, "Reach"), "m_distance", new ConditionDistanceAngle.Distance { Check = true, Maximum = 2.5f });
            ActionMoveAI move = Make<ActionMoveAI>(null, "Move");
            Add<ActionRef>(move);
            move.Categories = melee.Categories;
            return EnemyPrefab(a_name, animations, target, melee, move);
        }

        private static string Bundle(string a_name, UnityEngine.Object a_asset)
        {
            AssetBundleManager.Instance.RegisterAsset("player", a_name, a_asset);
            return "player:" + a_name;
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

        // Attack (the pad's Action3) is pressed twice: each press starts one melee attack, whose clip's "hit" event
        // lands the attack's damage on the enemy in front; holding does not repeat it.
        [Fact]
        public void AttackStartsOnlyOnAPressAndHitsOnItsClipsHitEvent()
        {
            InputDevice pad = StartLevel();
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
            EndLevel(pad);
        }

        // The level opens with its lighting: the height fog of its default camera's prefab is put on the player's
        // camera, scaled by the scene light (1).
        [Fact]
        public void LevelOpensWithItsCamerasHeightFogOnThePlayersCamera()
        {
            BuildGame();
            Frames(3);
            DistanceAndHeightFog fog = Add<DistanceAndHeightFog>(Fentera.Cameras.PlayerCamera.Instance);
            CameraDefinition definition = Make<CameraDefinition>(null, "LevelCamera");
            Add<DistanceAndHeightFog>(definition).heightFogColor = new Color(0.2f, 0.3f, 0.4f, 1f);
            BuildLevel();
            Level level = LevelManager.Instance.CurrentLevel;
            Set(level, "m_defaultCameraPrefab", definition);
            Add<LevelLighting>(level);

            Frames(1);
            Assert.Equal(new Color(0.2f, 0.3f, 0.4f, 1f), fog.heightFogColor);
            TheGame.IsDevRun = false;
            Stop();
        }

        // A polite enemy out of reach (12 m away, facing the player), alone, targets him: the nearest, it is in his inner
        // circle (two AI) and his attacker, so it walks up by its locomotion's root motion at 2 m/s (MoveSpeed 1) to its
        // swing's reach (2.5 m between their radii), stops and swings: the "hit" lands 25. Two more polite ones come; the
        // farther is outside the inner circle and waits its turn: its AI stands (MoveSpeed 0), and so does it.
        [Fact]
        public void EnemyOutOfReachWalksUpToThePlayerAndHitsHim()
        {
            BuildGame();
            Frames(3);
            BuildLevel();
            Destroyable player = BuildPlayer().GetComponent<Destroyable>();
            GameObject walker = SwingerPrefab("Walker", true);
            Transform enemy = UnityEngine.Object.Instantiate(walker, new Vector3(0f, 0f, 12f), Quaternion.LookRotation(Vector3.back)).transform;

            Frames(60); // it targets him 0.1 to 0.5 s in
            Assert.InRange(Vector3.Distance(enemy.position, player.transform.position), 6.5f, 8f);
            Assert.Equal(100f, player.CurrentHealth);
            Frames(55); // within reach about frame 100, the swing's hit 0.3 s later
            Assert.Equal(3.5f, Vector3.Distance(enemy.position, player.transform.position), 1);
            Assert.Equal(75f, player.CurrentHealth);

            Transform outer = UnityEngine.Object.Instantiate(walker, new Vector3(-8f, 0f, 0f), Quaternion.LookRotation(Vector3.right)).transform;
            UnityEngine.Object.Instantiate(walker, new Vector3(6f, 0f, 0f), Quaternion.LookRotation(Vector3.left));
            Frames(40); // the first swings twice more, a swing a second; no other one comes
            Assert.Equal(25f, player.CurrentHealth);
            Assert.Equal(new Vector3(-8f, 0f, 0f), outer.position);
            TheGame.IsDevRun = false;
            Stop();
        }

        // A walker that faces its destinations, on a floor (its paths straight over it), set off away from the player
        // (12 m behind it): it turns on the spot to walk to him (a move turn, its walk's direction the turn's) and, the
        // turn over, walks on straight ahead: its animator's move direction back to 0.
        [Fact]
        public void EnemyTurnsToWalkUpAndWalksOnStraightAhead()
        {
            BuildGame();
            Frames(3);
            BuildLevel();
            new GameObject("Floor").AddComponent<BoxCollider>().size = new Vector3(100f, 0f, 100f);
            LevelManager.Instance.CurrentLevel.PlayerSpawn.position = new Vector3(1f, 0f, -20f);
            BuildPlayer();
            GameObject walker = SwingerPrefab("Walker", true);
            Set(((Component)typeof(Actor).GetField("m_behaviourTreePrefab", Hidden).GetValue(walker.GetComponent<Actor>())).GetComponentInChildren<ActionMoveAI>(true), "m_faceDestinations", true);
            AIController enemy = UnityEngine.Object.Instantiate(walker, new Vector3(0f, 0f, -8f), Quaternion.identity).GetComponent<AIController>();

            Frames(60); // it targets him 0.1 to 0.5 s in, turns for 0.7 s
            Assert.True(enemy.transform.forward.z < -0.9f);
            Assert.InRange(enemy.Animator.Animator.GetFloat("MoveDirection"), -0.1f, 0.1f);
            TheGame.IsDevRun = false;
            Stop();
        }

        // A polite enemy waiting its turn (another is the player's attacker) 3.2 m in front of him, on a floor, steps
        // aside after its step interval (1 s): not forward (too close to him), nor towards the barrels on its left and
        // behind it, so 1 m to its right by its "StepRight" clip (2 m/s for 0.5 s), turning to face him as it goes.
        [Fact]
        public void WaitingEnemyStepsAwayFromItsNeighbours()
        {
            BuildGame();
            Frames(3);
            BuildLevel();
            new GameObject("Floor").AddComponent<BoxCollider>().size = new Vector3(100f, 0f, 100f);
            BuildPlayer();
            ActionTargetAI target = Make<ActionTargetAI>(null, "Target");
            Add<ActionRef>(target);
            UnityEngine.Object.Instantiate(EnemyPrefab("Attacker", null, target), new Vector3(0f, 0f, -2f), Quaternion.identity);
            Frames(15); // it targets him and is his attacker
            RuntimeAnimatorController animations = new RuntimeAnimatorController();
            animations.AddState(Clip("Idle", 1f), null, "Idle");
            foreach ((string step, Vector3 way) in new[] { ("StepLeft", Vector3.left), ("StepRight", Vector3.right), ("StepForward", Vector3.forward), ("StepBackward", Vector3.back) })
            {
                AnimationClip clip = Clip(step, 0.5f);
                clip.averageSpeed = way * 2f;
                animations.AddState(clip, step, "Idle");
            }
            target = Make<ActionTargetAI>(null, "Target");
            Add<ActionRef>(target);
            ActionMoveAI move = Make<ActionMoveAI>(null, "Move");
            Add<ActionRef>(move);
            move.Categories = Fentera.Action.Category.UpperBody | Fentera.Action.Category.LowerBody;
            Set(move, "m_stepInterval", new Vector2(1f, 1f));
            foreach (Vector3 at in new[] { new Vector3(3.2f, 0f, -1.6f), new Vector3(4.8f, 0f, 0f) })
                Add<Targetable>(new GameObject("Barrel") { transform = { position = at } }.transform).Team = TeamType.Neutral;
            Transform stepper = UnityEngine.Object.Instantiate(EnemyPrefab("Stepper", animations, target, move), new Vector3(3.2f, 0f, 0f), Quaternion.LookRotation(Vector3.left)).transform;

            Frames(46); // it targets him 0.1 to 0.5 s in, steps 1 s later
            Assert.Equal(1f, stepper.position.z, 1);
            Assert.Equal(3.1f, stepper.position.x, 1);
            TheGame.IsDevRun = false;
            Stop();
        }

        // Gold that an enemy drops (the player's attack's gold effect, through the loot manager) lies where it stands, a
        // trigger: the player standing off it leaves it there; walking onto it (the pad's left stick) he picks it up, his
        // gold up by its amount, the loot gone.
        [Fact]
        public void GoldDroppedIsPickedUpByWalkingOntoIt()
        {
            InputDevice pad = StartLevel();
            Loot loot = Make<Loot>(null, "Gold");
            Set(loot, "m_allowCollectionDelay", 0.5f);
            loot.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            RunEndTests.Manager<LootManager>(a_manager => Set(a_manager, "m_goldPrefab", loot));
            ActionMove move = Make<ActionMove>(null, "Move");
            Add<ActionRef>(move);
            move.Categories = Fentera.Action.Category.LowerBody;
            PlayerController prefab = MakePlayer(new Fentera.Action[] { MakeAction<ActionMelee>("Melee", InputButton.Attack), move });
            // his shape, a capsule on a kinematic body, which triggers meet
            TargetableShape shape = Make<TargetableShape>(prefab.transform, "Shape");
            shape.targetable = prefab.GetComponent<Targetable>();
            shape.gameObject.AddComponent<CapsuleCollider>();
            prefab.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            Set(shape.targetable, "m_shape", shape);
            // his first attack drops 5 gold where it lands
            PlayerCombat combat = (PlayerCombat)typeof(PlayerController).GetField("m_combatPrefab", Hidden).GetValue(prefab);
            Set(Make<CombatEffectGold>(((Component)typeof(PlayerCombat).GetField("m_initialAttack", Hidden).GetValue(combat)).transform, "Gold"), "m_amount", 5);
            SpawnPlayer(prefab);
            MakeEnemy("Enemy", new Vector3(0f, 0f, 2f), null);
            int gold = Player.Instance.Gold.Get();
            Frames(10);

            pad.GetControl(InputControlType.Action3).Value = 1f;
            Frames(20);
            pad.GetControl(InputControlType.Action3).Value = 0f;
            Loot dropped = System.Linq.Enumerable.Single(UnityEngine.Object.FindObjectsOfType<Loot>());
            Assert.Equal(new Vector3(0f, 0f, 2f), dropped.transform.position);
            Frames(40);
            Assert.True(dropped != null);
            Assert.Equal(gold, Player.Instance.Gold.Get());

            pad.GetControl(InputControlType.LeftStickUp).Value = 1f;
            Frames(30);
            Assert.True(dropped == null);
            Assert.Equal(gold + 5, Player.Instance.Gold.Get());
            EndLevel(pad);
        }

        // An attack whose effect switches off a named attach node of the target's model (the enemy's "helmet"): the hit
        // hides that node and leaves the rest of the model shown.
        [Fact]
        public void AttackHidesTheAttachNodeItNamesOnTheEnemysModel()
        {
            InputDevice pad = StartLevel();
            PlayerController prefab = MakePlayer(new Fentera.Action[] { MakeAction<ActionMelee>("Melee", InputButton.Attack) });
            PlayerCombat combat = (PlayerCombat)typeof(PlayerController).GetField("m_combatPrefab", Hidden).GetValue(prefab);
            CombatEffectModelAttachNode hide = Make<CombatEffectModelAttachNode>(((Component)typeof(PlayerCombat).GetField("m_initialAttack", Hidden).GetValue(combat)).transform, "HideHelmet");
            Set(hide, "m_attachNode", "helmet");
            Set(hide, "m_activate", false);
            SpawnPlayer(prefab);
            GameObject enemyPrefab = EnemyPrefab("Enemy", null);
            Model modelPrefab = enemyPrefab.GetComponent<AIController>().ModelPrefab;
            Set(modelPrefab, "m_attachNodes", new[] { new Model.AttachNode { Name = "helmet", Transform = ChildObject(modelPrefab, "Helmet").transform } });
            Model model = UnityEngine.Object.Instantiate(enemyPrefab, new Vector3(0f, 0f, 2f), Quaternion.identity).GetComponent<AIController>().Model;
            GameObject helmet = model.FindAttachNode("helmet").gameObject;
            Frames(10);
            Assert.True(helmet.activeSelf);

            pad.GetControl(InputControlType.Action3).Value = 1f;
            Frames(20);
            Assert.False(helmet.activeSelf);
            Assert.True(model.gameObject.activeSelf);
            EndLevel(pad);
        }

        // A dev run's level with a pad attached.
        private InputDevice StartLevel()
        {
            BuildGame();
            InputDevice pad = new InputDevice("pad");
            InControl.InputManager.AttachDevice(pad);
            Frames(3);
            BuildLevel();
            return pad;
        }

        private void EndLevel(InputDevice a_pad)
        {
            InControl.InputManager.DetachDevice(a_pad);
            TheGame.IsDevRun = false;
            Stop();
        }

        // Counter (the pad's Action4) pressed and held raises the shield: the enemy's swings land a fifth (the player's
        // blocked damage multiplier); let go, the block ends through its "BlockEnd" state and the next swing lands.
        [Fact]
        public void BlockHeldStopsTheEnemysHitsUntilReleased()
        {
            InputDevice pad = StartLevel();
            ActionBlock block = MakeAction<ActionBlock>("Block", InputButton.Counter);
            ConditionAND held = Make<ConditionAND>(block.transform, "Held");
            ConditionInputButton released = Make<ConditionInputButton>(Make<ConditionNOT>(held.transform, "Not").transform, "Released");
            Set(released, "m_button", InputButton.Counter);
            Set(released, "m_state", ConditionInputButton.ButtonState.Released);
            Set(block, "m_blockCondition", held);
            Actor actor = BuildPlayer(block).GetComponent<Actor>();
            Destroyable player = actor.GetComponent<Destroyable>();
            MakeSwinger("Enemy", new Vector3(0f, 0f, 2f));
            InputControl counter = pad.GetControl(InputControlType.Action4);

            counter.Value = 1f;
            Frames(45); // two swings, one a second (the first by frame 8 to 18)
            Assert.NotNull(actor.GetRunningAction<ActionBlock>());
            Assert.Equal(90f, player.CurrentHealth);

            counter.Value = 0f;
            Frames(20);
            Assert.Null(actor.GetRunningAction<ActionBlock>());
            Assert.Equal(65f, player.CurrentHealth);
            EndLevel(pad);
        }

        // Dodge (Action1) rolls the player 5 m ahead through "Dodge" and "Dodge_Out", out of reach of the enemy
        // behind him; a second press rolls him on again.
        [Fact]
        public void DodgeRollsThePlayerOutOfTheEnemysReach()
        {
            InputDevice pad = StartLevel();
            Actor actor = BuildPlayer(MakeAction<ActionDodge>("Dodge", InputButton.Dodge)).GetComponent<Actor>();
            MakeSwinger("Enemy", new Vector3(0f, 0f, -2f));
            InputControl dodge = pad.GetControl(InputControlType.Action1);

            dodge.Value = 1f;
            Frames(40);
            Assert.Equal(5f, actor.transform.position.z, 2);
            Assert.Empty(actor.RunningActions);
            dodge.Value = 0f;
            Frames(2);
            dodge.Value = 1f;
            Frames(40);
            Assert.Equal(10f, actor.transform.position.z, 2);
            Assert.Equal(100f, actor.GetComponent<Destroyable>().CurrentHealth);
            EndLevel(pad);
        }

        // The weapon's ability (RightTrigger) strikes for 60 on its clip's "hit"; pressed again during its 5 s cooldown it
        // is refused; after it, it strikes again and kills.
        [Fact]
        public void WeaponAbilityStrikesAndWaitsForItsCooldown()
        {
            InputDevice pad = StartLevel();
            ActionMelee melee = MakeAction<ActionMelee>("Ability", InputButton.Weapon);
            Set(melee, "m_mode", ActionMelee.Mode.Ability);
            Set(melee, "m_abilitySource", AbilitySource.Weapon);
            Set(Make<ConditionAbility>(melee.EntryCondition.transform, "CanUse"), "m_category", ConditionAbility.Category.Melee);
            Actor actor = BuildPlayer(melee).GetComponent<Actor>();
            Destroyable enemy = MakeEnemy("Enemy", new Vector3(0f, 0f, 2f), null);
            InputControl trigger = pad.GetControl(InputControlType.RightTrigger);
            Frames(2);

            trigger.Value = 1f;
            Frames(20);
            Assert.Equal(40f, enemy.CurrentHealth);
            trigger.Value = 0f;
            Frames(2);
            trigger.Value = 1f;
            Frames(20);
            Assert.Empty(actor.RunningActions);
            Assert.Equal(40f, enemy.CurrentHealth);

            trigger.Value = 0f;
            Frames(60);
            trigger.Value = 1f;
            Frames(20);
            Assert.True(enemy.IsDead);
            EndLevel(pad);
        }

        // Stun (Action2) bashes with the shield: 10 on the enemy in front, reported to the combat's bash event; with no
        // one in reach the bash is the no-target one and lands nothing.
        [Fact]
        public void ShieldBashHitsTheEnemyInFrontAndWhiffsWithNoneInReach()
        {
            InputDevice pad = StartLevel();
            ActionMelee bash = MakeAction<ActionMelee>("Bash", InputButton.Stun);
            Set(bash, "m_mode", ActionMelee.Mode.Stun);
            PlayerController player = BuildPlayer(bash);
            Targetable bashed = null;
            player.Combat.OnBashEvent = (a_attack, a_target, a_blocked, a_charged) => bashed = a_target;
            Destroyable enemy = MakeEnemy("Enemy", new Vector3(0f, 0f, 2f), null);
            InputControl stun = pad.GetControl(InputControlType.Action2);
            Frames(2);

            stun.Value = 1f;
            Frames(20);
            Assert.Equal(90f, enemy.CurrentHealth);
            Assert.Equal(enemy.gameObject, bashed.gameObject);

            enemy.transform.position = new Vector3(0f, 0f, 30f);
            stun.Value = 0f;
            Frames(2);
            stun.Value = 1f;
            Frames(20);
            Assert.Equal(90f, enemy.CurrentHealth);
            EndLevel(pad);
        }

        // A finisher on a knocked-down enemy: the shield bash (Action2), carrying a knockdown, lays the enemy 2 m away prone
        // (10 off); the prone finisher (LeftTrigger) then closes in over the prone's move frames (six, a fifth of a second)
        // to its attack's ideal separation (0.5 m), halfway there halfway through, and strikes for 50.
        [Fact]
        public void ProneFinisherClosesInOnTheKnockedDownEnemyAndStrikes()
        {
            InputDevice pad = StartLevel();
            ActionMeleeProneFinisher finisher = MakeAction<ActionMeleeProneFinisher>("Finisher", InputButton.Prone);
            Make<ConditionProneTarget>(finisher.EntryCondition.transform, "Prone");
            ActionMelee bash = MakeAction<ActionMelee>("Bash", InputButton.Stun);
            Set(bash, "m_mode", ActionMelee.Mode.Stun);
            PlayerController prefab = MakePlayer(new Fentera.Action[] { finisher, bash });
            PlayerCombat combat = (PlayerCombat)typeof(PlayerController).GetField("m_combatPrefab", Hidden).GetValue(prefab);
            Make<CombatEffectKnockdown>(((Component)typeof(PlayerCombat).GetField("m_stunAttack", Hidden).GetValue(combat)).transform, "Knockdown");
            PlayerCombatProne prone = combat.GetComponentInChildren<PlayerCombatProne>(true);
            PlayerCombatAttack strike = MakeAttack(prone.transform, "Attack3", 50f);
            Set(strike, "m_idealSeparation", 0.5f);
            Set(strike, "m_moveStartFrame", 0);
            Set(prone, "m_moveFrames", 6);
            PlayerCombatProne.FinisherDirectionData close = new PlayerCombatProne.FinisherDirectionData { attack = strike };
            Set(prone, "m_finishers", new[] { new PlayerCombatProne.FinisherAttackData { data = new[] { new PlayerCombatProne.FinisherFactionData { data = new[] { close } } } } });
            Transform player = SpawnPlayer(prefab).transform;
            ActionProne down = Make<ActionProne>(null, "Prone");
            Add<ActionRef>(down);
            down.EntryCondition = Make<ConditionAND>(down.transform, "Entry");
            Set(Make<ConditionDisabled>(down.EntryCondition.transform, "Prone"), "m_state", ConditionDisabled.State.Prone);
            down.Categories = Fentera.Action.Category.UpperBody | Fentera.Action.Category.LowerBody;
            Destroyable enemy = MakeEnemy("Enemy", new Vector3(0f, 0f, 2f), null, down);
            Frames(2);

            pad.GetControl(InputControlType.Action2).Value = 1f;
            Frames(30);
            Assert.True(enemy.GetComponent<Controller>().IsProne());
            pad.GetControl(InputControlType.LeftTrigger).Value = 1f;
            Frames(3); // it begins, then a tenth of a second: half its move
            Assert.Equal(1.25f, Vector3.Distance(player.position, enemy.transform.position), 2);
            Frames(20);
            Assert.Equal(0.5f, Vector3.Distance(player.position, enemy.transform.position), 2);
            Assert.Equal(40f, enemy.CurrentHealth);
            EndLevel(pad);
        }

        // A dev run's entry into the level as GameState_Init makes it: GameState_Level_In until GameState_Level_Play.
        private PlayerController EnterLevel(params Fentera.Action[] a_actions)
        {
            return EnterLevel(Enter<GameState_Level_In>, a_actions);
        }

        private PlayerController EnterLevel(System.Action a_enter, params Fentera.Action[] a_actions)
        {
            MakePlayer(a_actions);
            UnityEngine.Object.DestroyImmediate(Fentera.Cameras.PlayerCamera.Instance.gameObject); // GameState_Level_In makes it
            a_enter();
            Frames(80);
            return PlayerController.Instance;
        }

        // A dev run enters the level through GameState_Level_In: the player's controller loaded from its bundle and
        // made at the spawn, equipped, the encounter made from the level's descriptor, then GameState_Level_Play; an
        // attack pressed while it enters is refused, one pressed in play runs.
        [Fact]
        public void LevelInOfADevRunSpawnsTheEquippedPlayerAndGoesToPlay()
        {
            InputDevice pad = StartLevel();
            LevelManager.Instance.CurrentLevel.PlayerSpawn.position = new Vector3(3f, 0f, 4f);
            InputControl attack = pad.GetControl(InputControlType.Action3);
            attack.Value = 1f;
            PlayerController player = EnterLevel(MakeAction<ActionMelee>("Melee", InputButton.Attack));
            Assert.IsType<GameState_Level_Play>(Active());
            Assert.Empty(player.GetComponent<Actor>().RunningActions);
            Assert.Equal(new Vector3(3f, 0f, 4f), player.transform.position);
            Assert.NotNull(player.Inventory.Weapon);
            Assert.NotNull(player.Inventory.Shield);
            Assert.NotNull(CombatEncounter.Instance);

            attack.Value = 0f;
            Frames(2);
            attack.Value = 1f;
            Frames(2);
            Assert.NotNull(player.GetComponent<Actor>().GetRunningAction<ActionMelee>());
            EndLevel(pad);
        }

        // Lost: the enemy's swings bring the player's Destroyable to zero; the encounter fails with the player's pending
        // death (a combat death) and the dev run goes to GameState_Level_Out.
        [Fact]
        public void LostWhenThePlayersHealthReachesZero()
        {
            InputDevice pad = StartLevel();
            Destroyable player = EnterLevel().GetComponent<Destroyable>();
            MakeSwinger("Enemy", new Vector3(0f, 0f, 2f));
            Frames(60);
            Assert.Equal(25f, player.CurrentHealth);
            Assert.IsType<GameState_Level_Play>(Active());

            Frames(20);
            Assert.True(player.IsDead);
            Assert.Equal(PlayerDeathType.Combat, Player.Instance.DeathType);
            Assert.False(CombatEncounter.Instance.EncounterCompleteContext.Success);
            Assert.IsType<GameState_Level_Out>(Active());
            EndLevel(pad);
        }

        // A companion: the encounter's friendly spawner brings an ally on the player's side beside the enemy; it targets
        // the enemy, not the player, and its swings (25 each) kill it.
        [Fact]
        public void CompanionFromAFriendlySpawnerFightsTheEnemy()
        {
            InputDevice pad = StartLevel();
            AddSpawnerCard(TeamType.Enemy, "Skeleton", EnemyPrefab("Skeleton", null), new Vector3(0f, 0f, 2f));
            GameObject ally = SwingerPrefab("Ally");
            ally.GetComponent<Targetable>().Team = TeamType.Player;
            AddSpawnerCard(TeamType.Player, "Ally", ally, new Vector3(1f, 0f, 2f));
            Destroyable player = EnterLevel().GetComponent<Destroyable>();
            Destroyable enemy = System.Linq.Enumerable.Single(UnityEngine.Object.FindObjectsOfType<AI>(), a => a.name.StartsWith("Skeleton")).GetComponent<Destroyable>();
            Frames(100);
            Assert.True(enemy.IsDead);
            Assert.Equal(100f, player.CurrentHealth);
            EndLevel(pad);
        }

        // The boss's stage as the level holds it: its manager with the boss's and the dealer's spawners at their marks,
        // one wave (no enemies, no companions), the companions' stair marks, the ending's card swarm (its manager off).
        private void BuildBossStage(GameObject a_boss, GameObject a_dealer)
        {
            RunEndTests.Manager<BossBattleHelper>();
            GameObject go = new GameObject("BossBattle");
            go.SetActive(false);
            BossBattleManager boss = (BossBattleManager)EditorDefaults(go.AddComponent<BossBattleManager>());
            Set(boss, "m_effectSet", Make<EffectSet>(go.transform, "Effects"));
            Set(boss, "m_waves", new[] { (BossBattleManager.WaveSpawn)Defaults(new BossBattleManager.WaveSpawn()) });
            foreach ((string field, GameObject ai, Vector3 at) in new[] { ("m_bossSpawner", a_boss, new Vector3(0f, 0f, 2f)), ("m_dealerSpawner", a_dealer, new Vector3(0f, 0f, 20f)) })
            {
                Transform mark = new GameObject(field).transform;
                mark.position = at;
                Set(boss, field, new BossBattleManager.SpawnData { spawner = MakeSpawner(ai.name, ai), transform = mark });
            }
            BossBattleManager.Placements placements = (BossBattleManager.Placements)Defaults(new BossBattleManager.Placements());
            foreach (BossBattleManager.CompanionStairs stairs in new[] { placements.companionStairs, placements.companionStairsMissing })
                foreach (string who in new[] { "ariadne", "colbjorn", "estrella", "malaclypse" })
                    typeof(BossBattleManager.CompanionStairs).GetField(who).SetValue(stairs, new GameObject(who).transform);
            Set(boss, "m_placements", placements);
            BossBattleManager.CardSwarmData swarm = (BossBattleManager.CardSwarmData)Defaults(new BossBattleManager.CardSwarmData());
            swarm.numCards = 2;
            swarm.cardSwarmPool = new[] { ChildObject(m_assets.transform, "Card") };
            swarm.manager = Make<CardParticleManagerBossBattle>(go.transform, "Swarm");
            swarm.manager.gameObject.SetActive(false);
            foreach (string orbit in new[] { "m_orbit", "m_structure" })
            {
                CardParticleObjectController controller = Make<CardParticleObjectController>(go.transform, orbit);
                Set(controller, "m_cardParticleWorld", Add<Fentera.Particles.CardParticleWorld>(controller));
                Set(swarm.manager, orbit, new CardParticleManagerBossBattle.CardParticleData { controller = controller });
            }
            Set(boss, "m_cardSwarmData", swarm);
            go.SetActive(true);
        }

        // A boss fight entered as the dev run enters its level: GameState_Level_In starts BossBattleManager.Init, which
        // brings the boss (Kallas) and the dealer at their marks (the dealer, on the player's side, does not swing); the
        // boss swings at the player within reach and his fourth hit kills him: the fight is lost, GameState_Level_Out entered.
        [Fact]
        public void BossBattleInitSpawnsTheBossWhoseHitsLoseTheFight()
        {
            InputDevice pad = StartLevel();
            GameObject dealer = EnemyPrefab("Dealer", null);
            dealer.GetComponent<Targetable>().Team = TeamType.Player;
            BuildBossStage(SwingerPrefab("Kallas"), dealer);
            Destroyable player = EnterLevel().GetComponent<Destroyable>();
            Frames(30); // the boss stage's own cache and build
            Assert.IsType<GameState_Level_Play>(Active());
            Assert.Equal(BossBattleManager.State.None, BossBattleManager.Instance.CurrentState);
            AI[] ais = UnityEngine.Object.FindObjectsOfType<AI>();
            Destroyable boss = System.Linq.Enumerable.Single(ais, a => a.name.StartsWith("Kallas")).GetComponent<Destroyable>();
            Assert.Equal(new Vector3(0f, 0f, 2f), boss.transform.position);
            Assert.NotNull(boss.GetComponent<Fentera.PostProcess.WorldDarkenLight>()); // the manager's OnBossSpawned
            Assert.Equal(new Vector3(0f, 0f, 20f), System.Linq.Enumerable.Single(ais, a => a.name.StartsWith("Dealer")).transform.position);
            Frames(100); // four swings, one a second
            Assert.True(player.IsDead);
            Assert.IsType<GameState_Level_Out>(Active());
            EndLevel(pad);
        }

        // A necromancer from the encounter's spawner raises his minion as he starts; the player's four attacks kill him,
        // and his minion dies with him: its full health (100) reported as the damage that killed it.
        [Fact]
        public void NecromancersMinionDiesWithHimAndReportsItsHealthLost()
        {
            InputDevice pad = StartLevel();
            Fentera.ABC.ActionNecromancerAI raise = Make<Fentera.ABC.ActionNecromancerAI>(null, "Raise");
            Add<ActionRef>(raise);
            ActionDead dead = Make<ActionDead>(null, "Dead");
            Add<ActionRef>(dead);
            dead.EntryCondition = Make<ConditionAND>(dead.transform, "Entry");
            Set(Make<ConditionStimulus>(dead.EntryCondition.transform, "OnDeath"), "m_stimulusTypeName", "StimulusDeath");
            raise.Categories = dead.Categories = Fentera.Action.Category.UpperBody | Fentera.Action.Category.LowerBody;
            AISpawnerNecromancer spawner = Make<AISpawnerNecromancer>(null, "NecromancerSpawner");
            Set(spawner, "m_necromancers", new[] { MakeTemplate("Necromancer", EnemyPrefab("Necromancer", null, dead, raise), spawner) });
            AISpawner.Template minion = MakeTemplate("Minion", EnemyPrefab("Minion", null), spawner);
            minion.Source.localPosition = new Vector3(3f, 0f, 0f);
            Set(spawner, "m_minions", new[] { minion });
            AddSpawnerCard(TeamType.Enemy, "Necromancer", spawner, new Vector3(0f, 0f, 2f));
            EnterLevel(MakeAction<ActionMelee>("Melee", InputButton.Attack));
            Destroyable raised = System.Linq.Enumerable.Single(UnityEngine.Object.FindObjectsOfType<AI>(), a => a.name.StartsWith("Minion")).GetComponent<Destroyable>();
            float lost = 0f;
            raised.OnDamaged += (a_destroyable, a_damage) => lost += a_damage.Amount;
            Frames(20); // the encounter's start-up, as for the map's combat

            KillTheSkeleton(pad);
            Assert.True(raised.IsDead);
            Assert.Equal(100f, lost);
            EndLevel(pad);
        }

        // What a combat task looks up on the map, without the card table: the map's encounter, the deck's containers
        // (no companion), the card camera's map placement, the pre-combat events, the combat and equipment stats.
        private void BuildMapForCombat()
        {
            Encounter.EncounterStack.Push(new GameObject("Encounter").AddComponent<Encounter>());
            GameObject events = new GameObject("Events");
            events.SetActive(false);
            Add<CombatDataAgent>(Add<Fentera.EventManager>(events.transform));
            Make<Fentera.CardEventPreCombat>(events.transform, "PreCombat");
            Make<Fentera.SimpleEventPreCombat>(events.transform, "SimplePreCombat");
            foreach (Type gold in new[] { typeof(Fentera.PlayerStatEventOnModifyGold), typeof(Fentera.PlayerStatEventOnModifiedGold), typeof(Fentera.SimpleEventOnModifiedGold) })
                EditorDefaults(new GameObject(gold.Name) { transform = { parent = events.transform } }.AddComponent(gold));
            events.SetActive(true);
            GameObject deck = new GameObject("Deck");
            deck.SetActive(false);
            DeckManager deckManager = (DeckManager)EditorDefaults(deck.AddComponent<DeckManager>());
            foreach (string container in new[] { "m_enemyContainer", "m_friendlyContainer", "m_playerOutOfActionContainer" })
                Set(deckManager, container, Make<CardContainer>(deck.transform, container));
            CompanionHand hand = Make<CompanionHand>(deck.transform, "CompanionHand");
            Set(hand, "m_container", Make<CardContainer>(hand.transform, "Container"));
            Set(deckManager, "m_playerCompanionHand", hand);
            deck.SetActive(true);
            CardCamera camera = RunEndTests.Manager<CardCamera>();
            Set(camera, "m_mapCamera", Make<FixedCamera>(camera.transform, "Map"));
            RunEndTests.Manager<CombatStats>();
            RunEndTests.Manager<EquipmentStats>();
        }

        // A combat won in full: the map's combat task (as its encounter runs it) sets up and enters GameState_Level_In;
        // on its start-up it begins the level's encounter (its timer runs; any one objective wins it, but none is
        // done yet); four attacks kill the spawner's enemy, the kill-all objective completes, the encounter is
        // complete (a map encounter is running) and GameState_Level_Out is entered.
        [Fact]
        public void CombatTaskBeginsTheEncounterAndKillingAllWinsIt()
        {
            InputDevice pad = StartLevel();
            BuildMapForCombat();
            CombatTask task = EnterCombatTask();
            Assert.IsType<GameState_Level_Play>(Active());
            Assert.Same(task, CombatTask.RunningTask);
            CombatEncounter encounter = CombatEncounter.Instance;
            Assert.True(encounter.TimeElapsed > 0f);
            Assert.False(encounter.IsComplete);

            KillTheSkeleton(pad);
            Assert.True(encounter.GetObjective<CombatObjectiveKillAll>().CompleteContext.Success);
            Assert.True(encounter.IsComplete);
            Assert.IsType<GameState_Level_Out>(Active());
            Encounter.EncounterStack.Clear();
            EndLevel(pad);
        }

        // The map's combat task run as its encounter runs it, against the spawner's skeleton (the level's encounter
        // won by any one objective), until the level is in play.
        private CombatTask EnterCombatTask()
        {
            AddSpawnerCard(TeamType.Enemy, "Skeleton", EnemyPrefab("Skeleton", null), new Vector3(0f, 0f, 2f));
            CombatEncounterDescriptor.Instance.CombatEncounterData.ObjectiveRequirement = CombatEncounter.ObjectiveRequirementType.Any;
            CombatTask task = SavedCombatTask();
            EnterLevel(() => task.ExecuteAction(NodeCanvas.Framework.Agent.Null, new GameObject("Board").AddComponent<NodeCanvas.Framework.Blackboard>(), null), MakeAction<ActionMelee>("Melee", InputButton.Attack));
            Frames(20); // the task's set-up before GameState_Level_In
            return task;
        }

        // The map's combat task as saved: its parameters unbound, its level's scene (in the library) by day.
        private CombatTask SavedCombatTask()
        {
            CombatTask task = new CombatTask();
            foreach (System.Reflection.FieldInfo field in typeof(CombatTask).GetFields())
                if (field.GetValue(task) == null && typeof(NodeCanvas.Framework.BBParameter).IsAssignableFrom(field.FieldType))
                    field.SetValue(task, Activator.CreateInstance(field.FieldType));
            Scene scene = SceneAsset("level", "levels:level.unity");
            Set(scene, "m_assetGuid", "level");
            AssetManager.Instance.Scenes.Add(scene);
            task.m_sceneLink.value = new SceneLink();
            task.m_sceneLink.value.Set(scene);
            task.m_environmentStateType.value = Fentera.EnvironmentalStates.EnvironmentStateType.Day;
            return task;
        }

        // Four attacks of 30 kill the skeleton (100).
        private static void KillTheSkeleton(InputDevice a_pad)
        {
            InputControl attack = a_pad.GetControl(InputControlType.Action3);
            for (int i = 0; i < 4; i++)
            {
                attack.Value = 1f;
                Frames(22);
                attack.Value = 0f;
                Frames(2);
            }
        }

        private const System.Reflection.BindingFlags Hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static;

        // What a map's combat looks up beyond the card table and the first scene: the level (its singletons, its encounter
        // music), the player with his spawn, the lighting, the stat hand's health card and the level's day scene.
        private void BuildLevelForTheMap()
        {
            m_game = TheGame.Instance;
            m_assets = new GameObject("Assets");
            m_assets.SetActive(false);
            BuildLevel();
            Set(LevelManager.Instance.CurrentLevel.LevelSettings, "m_singletonPrefabs", new[] { Make<CombatManager>(null, "Combat").gameObject, Make<ActorManager>(null, "Actors").gameObject });
            Set(LevelManager.Instance.CurrentLevel.LevelSettings, "m_globalSingletonPrefabs", new[] { Make<EncounterMusicManager>(null, "Music").gameObject });
            ActionSpawn spawn = Make<ActionSpawn>(null, "Spawn"); // on GameState_Level_In's spawn stimulus
            Add<ActionRef>(spawn);
            spawn.EntryCondition = Make<ConditionAND>(spawn.transform, "Entry");
            Set(Make<ConditionStimulus>(spawn.EntryCondition.transform, "OnSpawn"), "m_stimulusTypeName", "StimulusSpawn");
            spawn.Categories = Fentera.Action.Category.UpperBody | Fentera.Action.Category.LowerBody;
            MakePlayer(new Fentera.Action[] { spawn, MakeAction<ActionMelee>("Melee", InputButton.Attack) }, Player.Instance);
            CardTableScene.Scene<LightingManager>();
            HealthStatCard health = CardTableScene.Prefab<HealthStatCard>("health"); // in the card library
            Set(health, "m_cardData", new Fentera.Data.CardData { Id = "health" });
            Set(health, "m_assetGuid", "health");
            Add<MotionController>(health);
            Add<MultiColourCardTemplateFillArtConfig>(health);
            AssetManager.Instance.Cards.Add(health);
            Set(DeckManager.Instance.StatHand, "m_statCardPrefabs", new StatCard[] { health });
            Fentera.EnvironmentalStates.EnvironmentStateManager.Instance.EnvironmentStateScenes = new[]
                { new Fentera.EnvironmentalStates.EnvironmentStateScene { Type = Fentera.EnvironmentalStates.EnvironmentStateType.Day, AdditiveScene = "levels:level_day.unity" } };
        }

        // A combat entered from the map (a real deal, the game's own path): the token walks onto the next slot, whose
        // encounter's combat task takes the dealt cards through the wormhole into the level (its scene loaded, the card table's
        // unloaded); four attacks kill the skeleton, a Skulls creature (the host's achievement unlocked on Steam and in the
        // profile by the kill, not before), the task's success is set, GameState_Level_Out brings the game back to the card
        // table scene and GameState_Map, the encounter completes;
        // the player's health is kept, the gold found is applied.
        [Fact]
        public void CombatEnteredFromTheMapIsWonAndGoesBackToTheMap()
        {
            CardTableScene.Build();
            BuildLevelForTheMap();
            InputDevice pad = new InputDevice("pad");
            InControl.InputManager.AttachDevice(pad);
            MonsterCard skeleton = CardTableScene.CardPrefab<MonsterCard>("skeleton"); // dealt to the enemies, as an encounter deals it
            GameObject skeletonAI = EnemyPrefab("Skeleton", null);
            Add<Creature>(skeletonAI.transform); // its creature type its ref's, which the host's achievement checks
            AddSpawnerCard(TeamType.Enemy, "Skeleton", skeletonAI, new Vector3(0f, 0f, 2f), skeleton);
            Set(skeleton.AISpawnerPrefab.Templates[0].Ref, "m_skipIntro", true); // no showcase moment
            Set(skeleton.AISpawnerPrefab.Templates[0].Ref.CreatureRef, "m_creatureType", CreatureType.Skulls);
            CombatTask task = SavedCombatTask();
            CardTableScene.CreateChallenge(CardTableScene.EncounterCardPrefab("fight_a", task), CardTableScene.EncounterCardPrefab("fight_b", task));
            CardTableTests.EnterMap();
            Card.Create(skeleton, DeckManager.Instance.EnemyContainer, true);
            MapLayout layout = Map.Instance.MapLayout;
            MapLayoutSlot next = layout.GetSlot(layout.Entry.GridPosition + Vector2.right), far = layout.GetSlot(layout.Entry.GridPosition + 2 * Vector2.right);
            EncounterCard fight = (EncounterCard)next.Cards[0];
            Assert.False(CardTableTests.Press(far.Selectable)); // two slots away
            Assert.True(CardTableTests.Press(next.Selectable));
            System.Collections.Generic.List<string> entered = new System.Collections.Generic.List<string> { "GameState_Map" };
            void Watch(int a_frames)
            {
                for (int i = 0; i < a_frames; i++)
                {
                    EngineLoop.Step(0.05f);
                    string state = Active().GetType().Name;
                    if (entered[entered.Count - 1] != state) entered.Add(state);
                }
            }
            bool Loaded(string a_scene) => UnityEngine.SceneManagement.SceneManager.GetSceneByName(a_scene).isLoaded;
            Watch(300);
            Assert.IsType<GameState_Level_Play>(Active());
            Assert.True(Loaded("level") && Loaded("level_day") && CardCamera.Instance.UsePlayerCamera);
            Assert.False(Loaded("card_table"));
            Player.Instance.Gold.Set(25); // found in combat: queued till the card table
            Assert.Equal(0, Player.Instance.Gold.Get());
            Achievement skulls = AchievementManager.Instance.GetAchievement(0); // the host's
            bool Achieved() => Steamworks.SteamUserStats.GetAchievement("DEFEAT_SKULLS", out bool achieved) && achieved;
            Assert.False(Achieved() || skulls.IsUnlocked);

            KillTheSkeleton(pad);
            Assert.True(Achieved() && skulls.IsUnlocked);
            Watch(300);
            Assert.Equal(new[] { "GameState_Map", "GameState_Level_In", "GameState_Level_Play", "GameState_Level_Out", "GameState_Map" }, entered);
            Assert.True(task.m_successVar.value);
            Assert.True(fight.Complete);
            Assert.Same(next, Map.Instance.PlayerCounter.CurrentSlot);
            Assert.False(Loaded("level") || Loaded("level_day") || CardCamera.Instance.UsePlayerCamera || UI3D.Instance.Wormhole.gameObject.activeSelf);
            Assert.True(Loaded("card_table"));
            Assert.Null(Player.Instance.PlayerController);
            Assert.Equal(100f, Player.Instance.Health.Get());
            Assert.Equal(19, Player.Instance.Food.Get()); // one step
            Assert.Equal(25, Player.Instance.Gold.Get());
            InControl.InputManager.DetachDevice(pad);
            Stop();
        }

        // The pause in a map fight, the pad's Start: the fight stands still under the pause menu (an attack pressed is refused;
        // the skeleton in reach, which swings once a second when it runs, deals nothing); Start again resumes; the menu's forfeit asks first (no keeps the run), yes closes
        // the menu and fails the fight as forfeited (offered once the first campaign challenge has been won).
        [Fact]
        public void PauseStopsTheMapFightAndForfeitFailsIt()
        {
            CardTableScene.Build();
            BuildLevelForTheMap();
            PauseMenu menu = MenuManager.Instance.PauseMenuManager.GetComponentInChildren<PauseMenu>(true);
            InputDevice pad = new InputDevice("pad");
            InControl.InputManager.AttachDevice(pad);
            MonsterCard skeleton = CardTableScene.CardPrefab<MonsterCard>("skeleton");
            AddSpawnerCard(TeamType.Enemy, "Skeleton", SwingerPrefab("Skeleton"), new Vector3(0f, 0f, 2f), skeleton);
            Set(skeleton.AISpawnerPrefab.Templates[0].Ref, "m_skipIntro", true);
            CombatTask task = SavedCombatTask();
            CardTableScene.CreateChallenge(CardTableScene.EncounterCardPrefab("fight_a", task), CardTableScene.EncounterCardPrefab("fight_b", task));
            ProfileManager.Instance.Profile.ChallengeData.Add(new Fentera.Data.ChallengeData { Id = "challenge_first", TimesCompleted = 1 });
            CardTableTests.EnterMap();
            Card.Create(skeleton, DeckManager.Instance.EnemyContainer, true);
            MapLayout layout = Map.Instance.MapLayout;
            Assert.True(CardTableTests.Press(layout.GetSlot(layout.Entry.GridPosition + Vector2.right).Selectable));
            CombatEncounter failed = null;
            CombatEncounter.OnFailed += a_fight => failed = a_fight;
            for (int i = 0; i < 300 && !(Active() is GameState_Level_Play); i++) Frames(1);
            void Press(InputControlType a_button)
            {
                pad.GetControl(a_button).Value = 1f;
                Frames(2);
                pad.GetControl(a_button).Value = 0f;
            }
            Destroyable player = Player.Instance.PlayerController.GetComponent<Destroyable>();

            Press(InputControlType.Start);
            Frames(30);
            Assert.IsType<GameState_Level_Pause>(Active());
            Assert.True(menu.gameObject.activeSelf);
            float health = player.CurrentHealth;
            Press(InputControlType.Action3); // an attack, refused
            Assert.Empty(player.GetComponent<Actor>().RunningActions);
            Frames(100);
            Assert.Equal(health, player.CurrentHealth);
            Press(InputControlType.Start);
            Frames(20);
            Assert.IsType<GameState_Level_Play>(Active());
            Assert.True(player.CurrentHealth < health);
            Assert.True(player.CurrentHealth > 0f);

            Press(InputControlType.Start);
            Frames(30);
            UIDialogueButton[] Answer()
            {
                Assert.True(CardTableTests.Press((UISelectable)typeof(PauseMenu).GetField("m_forfeitSelectable", Hidden).GetValue(menu)));
                Frames(2);
                return MenuManager.Instance.GetStack(MenuManager.StackPriority.Dialogue).CurrentMenu().GetComponentsInChildren<UIDialogueButton>();
            }
            Assert.True(CardTableTests.Press(Answer()[1].Selectable));
            Frames(30);
            Assert.Equal(PlayerDeathType.Alive, Player.Instance.DeathType);
            Assert.IsType<GameState_Level_Pause>(Active());
            Assert.True(CardTableTests.Press(Answer()[0].Selectable));
            Frames(30);
            Assert.Equal(PlayerDeathType.Forfeit, Player.Instance.DeathType);
            Assert.NotNull(failed);
            Assert.False(menu.Menu.gameObject.activeSelf);
            InControl.InputManager.DetachDevice(pad);
            Stop();
        }

        // A snare trap beside the player snares him (his snared action runs, its "Snared" state) and a second later lets
        // him go (clears his snare): his snared action ends through its "Snared_Out" state, though he never struggled.
        [Fact]
        public void SnareTrapLettingGoFreesThePlayer()
        {
            InputDevice pad = StartLevel();
            ActionSnared snared = Make<ActionSnared>(null, "Snared");
            Add<ActionRef>(snared);
            snared.EntryCondition = Make<ConditionAND>(snared.transform, "Entry");
            Set(Make<ConditionDisabled>(snared.EntryCondition.transform, "IsSnared"), "m_state", ConditionDisabled.State.Snared);
            snared.Categories = Fentera.Action.Category.UpperBody | Fentera.Action.Category.LowerBody;
            Set(snared, "m_startAnimation", "Snared");
            Set(snared, "m_stopAnimation", "Snared_Out");
            Actor actor = BuildPlayer(snared).GetComponent<Actor>();
            GameObject go = new GameObject("Trap");
            go.SetActive(false);
            TrapPhase[] phases = { Make<TrapPhaseCombatApplicant>(go.transform, "Snare"), Make<TrapPhaseWaitForTime>(go.transform, "Hold"), Make<TrapPhaseCombatApplicant>(go.transform, "LetGo"), Make<TrapPhaseWaitForTime>(go.transform, "Rest") };
            Set(EditorDefaults(go.AddComponent<Trap>()), "m_trapPhases", phases);
            Add<Targetable>(go.transform).Team = TeamType.Neutral;
            CombatApplicantManual snare = Make<CombatApplicantManual>(go.transform, "Snare"), letGo = Make<CombatApplicantManual>(go.transform, "LetGo");
            Make<CombatEffectSnare>(snare.transform, "Snare");
            Set(Make<CombatEffectClearDisabled>(letGo.transform, "Clear"), "m_snared", true);
            foreach (CombatApplicantManual applicant in new[] { snare, letGo }) Set(applicant, "m_target", actor.GetComponent<Targetable>());
            Set(phases[0], "m_combatApplicant", snare);
            Set(phases[1], "m_duration", 1f);
            Set(phases[2], "m_combatApplicant", letGo);
            Set(phases[3], "m_duration", 60f);
            go.SetActive(true);

            Frames(10);
            Assert.NotNull(actor.GetRunningAction<ActionSnared>());
            Frames(30); // let go about frame 24
            Assert.Null(actor.GetRunningAction<ActionSnared>());
            EndLevel(pad);
        }

        // A trap in the level (no physics: its applicant's target is set): once the combat manager is up it runs its
        // phases over and over, strike (20 to the barrel beside it) then wait a second; the level has traps while it runs.
        [Fact]
        public void TrapStrikesEachCycleAndTheLevelHasTraps()
        {
            InputDevice pad = StartLevel();
            Destroyable barrel = RunEndTests.Manager<Destroyable>();
            Add<Targetable>(barrel);
            GameObject go = new GameObject("Trap");
            go.SetActive(false);
            TrapPhaseCombatApplicant strike = Make<TrapPhaseCombatApplicant>(go.transform, "Strike");
            TrapPhaseWaitForTime wait = Make<TrapPhaseWaitForTime>(go.transform, "Wait");
            Set(EditorDefaults(go.AddComponent<Trap>()), "m_trapPhases", new TrapPhase[] { strike, wait });
            Add<Targetable>(go.transform).Team = TeamType.Neutral;
            CombatApplicantManual spikes = Make<CombatApplicantManual>(go.transform, "Spikes");
            Set(spikes, "m_target", barrel.GetComponent<Targetable>());
            Set(Make<CombatEffectDamage>(spikes.transform, "Damage"), "m_amount", 20f);
            Set(strike, "m_combatApplicant", spikes);
            Set(wait, "m_duration", 1f);
            go.SetActive(true);

            Frames(2);
            Assert.True(Make<ConditionLevelTraps>(null, "Traps").Check());
            Assert.Equal(80f, barrel.CurrentHealth);
            Frames(60); // two more cycles (a second each, and the loop's frames): the strikes come every 24 frames
            Assert.Equal(40f, barrel.CurrentHealth);
            EndLevel(pad);
        }
    }
}
