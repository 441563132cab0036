using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The run's ends: each state entered on the host's first scene as its callers enter it, with what it looks up
    // built as the editor would.
    [Collection("EngineLoop")]
    public class RunEndTests : IDisposable
    {
        public RunEndTests()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "ends-" + Guid.NewGuid().ToString("N")));
            Boot.Run(3000, "GameState_StartScreen");
            Selections();
        }

        public void Dispose()
        {
            Boot.Stop();
        }

        // The first scene's selection manager: one selection a category, each with its blocker group.
        private static void Selections()
        {
            GameObject go = new GameObject("UISelectionManager");
            go.SetActive(false);
            UISelectionManager manager = (UISelectionManager)Boot.EditorDefaults(go.AddComponent<UISelectionManager>());
            UISelection Selection(UISelection a_selection, SelectionCategory a_category)
            {
                Boot.Set(a_selection, "m_category", a_category);
                Boot.Set(a_selection, "m_selectionBlockerGroup", Group(a_selection, "Blocker", a_category));
                return a_selection;
            }
            Boot.Set(manager, "m_selections", Enumerable.Range(0, (int)SelectionCategory.Navigation)
                .Select(c => Selection(Boot.Child<UISelection>(manager, ((SelectionCategory)c).ToString()), (SelectionCategory)c)).ToArray());
            Boot.Set(manager, "m_navSelection", Selection(Boot.Child<UINavSelection>(manager, "Navigation"), SelectionCategory.Navigation));
            go.SetActive(true);
        }

        private static UISelectableGroup Group(Component a_parent, string a_name, SelectionCategory a_category, params string[] a_selectables)
        {
            UISelectableGroup group = Boot.Child<UISelectableGroup>(a_parent, a_name);
            Boot.Set(group, "m_selectionCategory", a_category);
            foreach (string name in a_selectables)
                group.Selectables.Add(Boot.Child<UISelectable>(group, name));
            group.DefaultSelectable = group.Selectables.FirstOrDefault();
            return group;
        }

        // A token as the game builds one, from an appearance with a blank model.
        private static Token MakeToken()
        {
            TokenAppearance look = (TokenAppearance)Boot.Prefab(typeof(TokenAppearance));
            Boot.Set(look, "m_modelPrefab", Boot.Prefab(typeof(Model)));
            return Token.Build(look, null);
        }

        // The card table's parts the states look up: its camera stack, the music channels, the token and shard managers.
        private static TokenManager Table()
        {
            CardCamera camera = Manager<CardCamera>();
            Boot.OwnChildren(camera);
            GameObject music = new GameObject("MusicManager");
            music.SetActive(false);
            MusicManager manager = (MusicManager)Boot.EditorDefaults(music.AddComponent<MusicManager>());
            SoundGroup Channel(string a_name)
            {
                SoundGroup channel = Boot.Child<SoundGroup>(manager, a_name);
                Boot.Set(channel, "m_instances", new[] { Boot.Child<AudioSource>(channel, "Source") });
                return channel;
            }
            Boot.Set(manager, "m_channels", new[] { Channel("A"), Channel("B") });
            music.SetActive(true);
            Manager<ShardManager>();
            GameObject tokens = new GameObject("TokenManager");
            tokens.SetActive(false);
            TokenManager tokenManager = (TokenManager)Boot.EditorDefaults(tokens.AddComponent<TokenManager>());
            Boot.Set(tokenManager, "m_activationMenu", Boot.MenuObject("TokenActivation"));
            tokens.SetActive(true);
            return tokenManager;
        }

        private static T Manager<T>() where T : Component
        {
            return (T)Boot.EditorDefaults(new GameObject(typeof(T).Name).AddComponent<T>());
        }

        // The game's Game class, which the tests' namespace hides.
        private static dynamic TheGame
        {
            get { return typeof(GameState).Assembly.GetType("Game").GetProperty("Instance").GetValue(null); }
        }

        private static void Frames(int a_count)
        {
            for (int i = 0; i < a_count; i++)
                EngineLoop.Step(1f / 30f);
        }

        // The end credits: the attract camera and the credits menu come up, the music plays, and continue (only the
        // credits' button answers, once) goes on to unlock the two tokens waiting to be activated.
        [Fact]
        public void EndCreditsContinueGoesOnToUnlockPendingTokens()
        {
            TokenManager tokens = Table();
            tokens.AddToPendingActivation(MakeToken());
            tokens.AddToPendingActivation(MakeToken());
            GameState_EndCredits state = (GameState_EndCredits)TheGame.GetGameState<GameState_EndCredits>();
            Menu menu = Boot.MenuObject("Credits");
            Boot.Set(state, "m_creditsMenu", menu);
            UISelectableGroup group = Group(menu, "Continue", SelectionCategory.Main, "Continue");
            Boot.Set(state, "m_creditSelectGroup", group);
            Boot.Set(state, "m_creditSelectable", group.DefaultSelectable);
            CreditsControls controls = Boot.Child<CreditsControls>(menu, "Controls");
            Boot.OwnChildren(controls);
            Boot.Set(controls, "m_selectable", null);
            Boot.Set(controls, "m_cardContainer", null);
            UIScrollView scroll = Boot.Child<UIScrollView>(controls, "Scroll");
            scroll.gameObject.AddComponent<UIPanel>();
            Boot.Set(controls, "m_scrollView", scroll);
            Boot.Set(state, "m_creditsControls", controls);
            SoundSet music = Manager<SoundSet>();
            Boot.Set(state, "m_music", music);
            UISelectable other = Group(Manager<Menu>(), "Other", SelectionCategory.Main, "Other").DefaultSelectable;
            Frames(1);

            TheGame.SetActiveGameState<GameState_EndCredits>();
            Frames(60);
            Assert.True(menu.gameObject.activeSelf);
            Assert.Equal(CardCamera.Instance.AttractCamera, CardCamera.Instance.TopCamera);
            Assert.Equal(music, MusicManager.Instance.CurrentMusic);
            Assert.False(UISelection.TrySelect(other));

            Assert.True(UISelection.TrySelect(group.DefaultSelectable));
            Assert.False(UISelection.TrySelect(group.DefaultSelectable));
            Assert.IsType<GameState_TokenUnlock>(TheGame.ActiveGameState);
            Assert.True(GameState_TokenUnlock.SHOW_CHALLENGE_CARD);
        }

        // The demo's end: its menu up, its continue button the only one that answers; continue drops the tokens
        // still pending and restarts the game (the profile deleted, the scene cleared).
        [Fact]
        public void DemoEndContinueDropsPendingTokensAndRestarts()
        {
            GameState_DemoEnd state = (GameState_DemoEnd)TheGame.GetGameState<GameState_DemoEnd>();
            Menu menu = Boot.MenuObject("DemoEndMenu");
            Boot.Set(state, "m_demoEndMenu", menu);
            UISelectableGroup group = (UISelectableGroup)Boot.EditorDefaults(state.gameObject.AddComponent<UISelectableGroup>());
            Boot.Set(group, "m_selectionCategory", SelectionCategory.Menu);
            group.Selectables.Add(Boot.Child<UISelectable>(group, "Continue"));
            group.DefaultSelectable = group.Selectables[0];
            UISelectable other = Group(Manager<Menu>(), "Other", SelectionCategory.Menu, "Other").DefaultSelectable;
            TokenManager tokens = Manager<TokenManager>();
            Token[] pending = { MakeToken(), MakeToken() };
            tokens.Pending.AddRange(pending);
            Frames(1);

            TheGame.SetActiveGameState<GameState_DemoEnd>();
            Frames(2);
            Assert.True(menu.gameObject.activeSelf);
            Assert.False(UISelection.TrySelect(other));

            Assert.True(UISelection.TrySelect(group.DefaultSelectable));
            Frames(60);
            Assert.All(pending, t => Assert.True(t == null));
            Assert.Null(TheGame);
        }
    }
}
