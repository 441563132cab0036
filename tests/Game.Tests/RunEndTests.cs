extern alias GameLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
            // The machine is made fresh before the boot, so the start reads no prefs or profile
            // left by an earlier test.
            StartScreenTests.FreshMachine();
            Boot.Run(3000, "GameState_StartScreen");
            // The start screen settles (its buttons take the selection) before the run's states are entered.
            Frames(150);
        }

        public void Dispose()
        {
            // Stops the boot so the next test's constructor builds the scene again.
            Boot.Stop();
        }

        /// <summary>
        /// A group under a_parent with one child selectable per name. Its default is the first
        /// selectable, or null when no names are given.
        /// </summary>
        private static UISelectableGroup Group(Component a_parent, string a_name, SelectionCategory a_category, params string[] a_selectables)
        {
            UISelectableGroup group = Boot.Child<UISelectableGroup>(a_parent, a_name);
            Boot.Set(group, "m_selectionCategory", a_category);
            foreach (string name in a_selectables)
                group.Selectables.Add(Boot.Child<UISelectable>(group, name));
            group.DefaultSelectable = group.Selectables.FirstOrDefault();
            return group;
        }

        // A token as the game builds one for an add-on, from an appearance with a blank model.
        private static Token MakeToken()
        {
            TokenAppearance look = (TokenAppearance)Boot.Prefab(typeof(TokenAppearance));
            Model model = CardTableScene.AnimatedModel("Model", null);
            model.gameObject.AddComponent<MeshRenderer>();
            model.gameObject.AddComponent<BoxCollider>();
            Boot.Set(look, "m_modelPrefab", model);
            Component addon = Boot.Prefab(typeof(TokenAddon));
            return Token.Build(look, (TokenOwner)Boot.EditorDefaults(addon.gameObject.AddComponent<TokenOwner>()));
        }

        // The card table's parts the states look up: its camera stack, the dealer; the first scene's token manager.
        private static TokenManager Table()
        {
            Manager<CardCamera>(Boot.OwnChildren);
            Manager<Dealer>(a_dealer =>
            {
                Boot.OwnChildren(a_dealer);
                Boot.Animated(a_dealer);
            });
            return TokenManager.Instance;
        }

        // The card table's decks and containers, each container a blank child.
        private static DeckManager Deck()
        {
            return Manager<DeckManager>(a_deck =>
            {
                Boot.OwnChildren(a_deck);
                CardSetModifierContainer rewards = a_deck.CardSetModifierContainer;
                Boot.OwnChildren(rewards);
                // Group is given no names here, so the rewards' group starts with no selectables.
                Boot.Set(rewards, "m_selectableGroup", Group(rewards, "Cards", SelectionCategory.Main));
                Boot.OwnChildren(a_deck.DealSequenceController);
                // true includes inactive hands, so hands that start hidden also get both
                // containers.
                foreach (HideableHand hand in a_deck.GetComponentsInChildren<HideableHand>(true))
                    foreach (string container in new[] { "m_container", "m_hiddenContainer" })
                        Boot.Set(hand, container, Boot.Child<CardContainer>(hand, container));
                // Layouts run after every container is in place.
                Boot.Layouts(a_deck);
            });
        }

        // The challenge map (its pins' group, its cards' container, its unlock sequence) and its menu, which
        // GameState_ChallengeMap pushes.
        private static void ChallengeMapWithMenu()
        {
            // Manager sets the map's fields before it wakes, and then the menu is built around the
            // map.
            CardTableScene.ChallengeMapMenu(Manager<ChallengeMap>(a_map =>
            {
                Boot.Set(a_map, "m_selectableGroup", Group(a_map, "Challenges", SelectionCategory.Main));
                Boot.Set(a_map, "m_challengeCardContainer", Boot.Child<CardContainer>(a_map, "ChallengeCards"));
                Boot.Set(a_map, "m_unlockSequence", Boot.Child<ChallengeMapUnlockSequence>(a_map, "Unlock"));
                Boot.Layouts(a_map);
            }));
        }

        // A scored story challenge's card prefab, its challenge's dungeon dealt from the given encounter cards.
        private static ChallengeCard ScoredStory(string a_id, params Card[] a_encounters)
        {
            ChallengeCard card = CardTableScene.CardPrefab<ChallengeCard>(a_id);
            card.ChallengePrefab = CardTableScene.Prefab<Challenge>(a_id);
            // The challenge's own data carries the id as well, because the tests compare
            // Challenge.Instance.Card.CardData.Id against it.
            card.ChallengePrefab.Data.Id = a_id;
            card.ChallengePrefab.Data.Story = true;
            Boot.Set(card, "m_isScored", true);
            CardTableScene.Furnish(card.ChallengePrefab, a_encounters);
            return card;
        }

        // A challenge card prefab, known to the asset libraries by its id (the one they know, if they do).
        private static ChallengeCard ChallengeCardPrefab(string a_id)
        {
            // A card the libraries already know by this id is returned as it is, without a new
            // prefab.
            if (AssetManager.Instance.Cards.GetById(a_id) is ChallengeCard known)
                return known;
            ChallengeCard card = CardTableScene.CardPrefab<ChallengeCard>(a_id);
            Challenge challenge = (Challenge)Boot.Prefab(typeof(Challenge));
            Boot.Set(challenge, "m_data", new Fentera.Data.ChallengeData { Id = a_id });
            card.ChallengePrefab = challenge;
            return card;
        }

        // The campaign's challenge set (first-scene content the host's boot may already give), with a tier of a_cards.
        private static ChallengeSet Campaign(params ChallengeCard[] a_cards)
        {
            string campaign = ChallengeManager.ChallengeSetNames.ChallengeSet_Game.ToString();
            // Found by asset id. A set is made and added only when the boot gave none.
            ChallengeSet set = AssetManager.Instance.ChallengeSets.Assets.FirstOrDefault(a_set => a_set.AssetId == campaign);
            if (set == null)
            {
                set = (ChallengeSet)Boot.Prefab(typeof(ChallengeSet));
                set.name = campaign;
                Boot.Set(set, "m_assetGuid", campaign);
                AssetManager.Instance.ChallengeSets.Add(set);
            }
            // Each call adds another ChallengeTier component to the set. Init runs after it,
            // before ChallengeCardPrefabs is read.
            Boot.Set(Boot.EditorDefaults(set.gameObject.AddComponent<ChallengeTier>()), "m_challengeCardLinks", a_cards.Select(a_card => new CardLink(a_card)).ToList());
            set.Init();
            // Card prefabs move with a motion controller, which the host's plainest content may leave out.
            foreach (ChallengeCard card in set.ChallengeCardPrefabs.Where(a_card => a_card.GetComponent<MotionController>() == null))
                card.gameObject.AddComponent<MotionController>();
            return set;
        }

        private static T Get<T>(object a_target, string a_field)
        {
            // Only fields declared on the runtime type itself are found. A private field declared
            // on a base class is not returned by GetType().GetField.
            return (T)a_target.GetType().GetField(a_field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(a_target);
        }

        // A menu's buttons, each in the menu's selectable group.
        private static UISelectableGroup Buttons(Component a_menu)
        {
            UISelectableGroup group = Get<UISelectableGroup>(a_menu, "m_selectableGroup");
            // true includes inactive buttons. Each one gets a UIButton and joins the menu's group.
            foreach (UISelectable button in a_menu.GetComponentsInChildren<UISelectable>(true))
            {
                button.gameObject.AddComponent<UIButton>();
                group.Selectables.Add(button);
            }
            return group;
        }

        // A scene object, its fields set before it wakes.
        internal static T Manager<T>(Action<T> a_setup = null) where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            // Inactive while it is built, so Awake runs only at SetActive(true), after a_setup has
            // set the fields.
            go.SetActive(false);
            T component = (T)Boot.EditorDefaults(go.AddComponent<T>());
            a_setup?.Invoke(component);
            go.SetActive(true);
            return component;
        }

        private static GameLib::Game TheGame
        {
            // Read afresh each time, because a restart replaces the Game instance and the demo's
            // end leaves it null.
            get { return GameLib::Game.Instance; }
        }

        internal static void Frames(int a_count)
        {
            // 30 steps make one second of game time, so Frames(60) is 2 s.
            for (int i = 0; i < a_count; i++)
                EngineLoop.Step(1f / 30f);
        }

        // The end credits: the attract camera and the credits menu come up, the music plays (only the credits' button
        // answers), the credits scroll after their delay, and the pad's Start during the scroll skips them on to unlock
        // the two tokens waiting to be activated.
        [Fact]
        public void EndCreditsSkippedByStartGoOnToUnlockPendingTokens()
        {
            TokenManager tokens = Table();
            tokens.AddToPendingActivation(MakeToken());
            tokens.AddToPendingActivation(MakeToken());
            GameState_EndCredits state = (GameState_EndCredits)TheGame.GetGameState<GameState_EndCredits>();
            Menu menu = Get<Menu>(state, "m_creditsMenu");
            SoundSet music = Get<SoundSet>(state, "m_music");
            UISelectable other = Group(Manager<Menu>(), "Other", SelectionCategory.Main, "Other").DefaultSelectable;
            InControl.InputDevice pad = new InControl.InputDevice("pad");
            InControl.InputManager.AttachDevice(pad);
            // One frame so the attached pad and the other menu are in place before the state is
            // entered.
            Frames(1);

            TheGame.SetActiveGameState<GameState_EndCredits>();
            Frames(60);
            Assert.True(menu.gameObject.activeSelf);
            Assert.Equal(CardCamera.Instance.AttractCamera, CardCamera.Instance.TopCamera);
            Assert.Equal(music, MusicManager.Instance.CurrentMusic);
            // A selectable in another menu can't be selected while the credits hold the selection.
            Assert.False(UISelection.TrySelect(other));
            Assert.Contains("]Bob Example\n", Get<UILabel>(menu.GetComponentInChildren<CreditsList>(), "m_label").text); // no good ending: the name
            Transform credits = menu.GetComponentInChildren<CreditsList>().transform;
            // The list's y before more frames pass; the scroll moves it upward.
            float y = credits.position.y;
            Frames(60);
            Assert.True(credits.position.y > y);

            // Start is held across two frames, and the pad is detached before the state is
            // checked.
            pad.GetControl(InControl.InputControlType.Start).Value = 1f;
            Frames(2);
            InControl.InputManager.DetachDevice(pad);
            Assert.IsType<GameState_TokenUnlock>(TheGame.ActiveGameState);
            Assert.True(GameState_TokenUnlock.SHOW_CHALLENGE_CARD);
        }

        // Left alone, the end credits scroll to their end and the attract credits menu comes up; its Continue goes on to
        // unlock the token waiting to be activated.
        [Fact]
        public void EndCreditsLeftAloneGoOnToTheAttractCreditsContinue()
        {
            Table().AddToPendingActivation(MakeToken());
            GameState_EndCredits state = (GameState_EndCredits)TheGame.GetGameState<GameState_EndCredits>();

            TheGame.SetActiveGameState<GameState_EndCredits>();
            // 240 frames is 8 s of game time, which the test expects to carry the credits to their
            // end.
            Frames(240);
            Assert.True(Get<Menu>(state, "m_attractCreditsMenu").gameObject.activeSelf);
            Assert.True(CardTableTests.Press(Get<UISelectable>(state, "m_attractSelectable")));
            Assert.IsType<GameState_TokenUnlock>(TheGame.ActiveGameState);
        }

        // The pause menu, opened by the pad's Start (at the start screen): its credits show their contents under their
        // subheading, the lists' positions and names, the good ending's nickname in place of a name; quit asks first, no
        // keeps the menu up, yes asks the game to quit.
        [Fact]
        public void PauseMenuShowsCreditsAndQuitAsksFirst()
        {
            PauseMenu pause = MenuManager.Instance.PauseMenuManager.GetComponentInChildren<PauseMenu>(true);
            // Set before the pause opens, so the credits list shows the nickname form expected
            // below.
            ProfileManager.Instance.Profile.KeyData.SetInt("BossBattle_GoodEnding", 1);
            CardTableTests.PadPress(InControl.InputControlType.Start);
            Frames(30);
            Assert.True(pause.Menu.gameObject.activeSelf);
            Assert.True(CardTableTests.Press(Get<UISelectable>(pause, "m_creditsSelectable")));
            Frames(2);
            PauseMenuContents credits = Get<PauseMenuContents>(pause, "m_creditsMenuContents");
            Assert.True(credits.gameObject.activeSelf);
            Assert.Equal("[FFCC66]Design\n[FFFFFF]Ann Example\n[FFFFFF]Bob 'the Bold' Example\n", Get<UILabel>(credits.GetComponentInChildren<CreditsList>(), "m_label").text);
            Assert.Equal("Credits", Get<UILabel>(pause, "m_pauseSubLabel").text);

            // Each call presses quit again and returns the dialogue's buttons. Index 1 keeps the
            // menu up and index 0 quits, as the asserts after each call show.
            UIDialogueButton[] Answer()
            {
                Assert.True(CardTableTests.Press(Get<UISelectable>(pause, "m_quitSelectable")));
                Frames(2);
                return MenuManager.Instance.GetStack(MenuManager.StackPriority.Dialogue).CurrentMenu().GetComponentsInChildren<UIDialogueButton>();
            }
            Assert.True(CardTableTests.Press(Answer()[1].Selectable));
            Frames(30);
            Assert.False(EngineLoop.QuitRequested);
            Assert.True(pause.Menu.gameObject.activeSelf);
            Assert.True(CardTableTests.Press(Answer()[0].Selectable));
            Assert.True(EngineLoop.QuitRequested);
        }

        // The pause screen's exit restarts the game (the profile deleted, the scene cleared, the loader loaded again),
        // which boots again to the start screen; its forfeit stays off with no run in progress.
        [Fact]
        public void PauseExitRestartsTheGame()
        {
            Menu menu = Boot.MenuObject("PauseScreen");
            PauseScreen screen = Boot.Child<PauseScreen>(menu, "Screen");
            Boot.OwnChildren(screen);
            Buttons(screen);
            Frames(1);

            MenuManager.Instance.Push(menu);
            Frames(2);
            // With no run in progress, forfeit can't be selected.
            Assert.False(UISelection.TrySelect(Get<UISelectable>(screen, "m_forfeit")));
            // Kept so the test can check that the exit leaves a new Game instance behind.
            GameLib::Game before = TheGame;
            Assert.True(UISelection.TrySelect(Get<UISelectable>(screen, "m_exit")));
            // The restart passes through GameState_Init before reaching the start screen, which
            // shows it is a full boot.
            Assert.Equal(new[] { "GameState_Init", "GameState_StartScreen" }, Boot.Continue(3000, "GameState_StartScreen", new string[0]));
            Assert.NotSame(before, TheGame);
        }

        // A scored run lost on the map, its dungeon dealt (the entrance and two encounters): the player's death ends
        // the run in GameState_Post, which uploads the run's score, keeps the profile's best, clears the run and shows
        // the scores, their rows revealed, with the close button hovered; the pad moves onto their restart button,
        // whose Select plays the challenge again, lost again its scores show a row a category against the best run's
        // (the restart hovered again, the last hovered); the pad moves back onto their close button, whose Select
        // closes them: the discard draws the cards into its orbit and takes each through its trigger as it passes, the
        // challenge card is dealt back to the challenge map and the game goes through the start to it, where the pad
        // reaches the challenge's section and tab again: the tab opens the deck builder (no companion owned), whose
        // Cancel on the pad goes back to the map.
        [Fact]
        public void PostScoresTheRunAndGoesBackToTheChallengeMap()
        {
            CardTableScene.Build();
            CardTableScene.Scene<CardTableChallengeProps>();
            ChallengeCard story = ScoredStory("challenge_story", CardTableScene.EncounterCardPrefab("food"), CardTableScene.EncounterCardPrefab("gold"));
            Boot.Set(ChallengeManager.Instance.ChallengeSet.ChallengeTiers.First(), "m_challengeCardLinks", new List<CardLink> { new CardLink(story) });
            CardTableScene.Pins(story);
            ((ChallengeCard)Card.Create(story, DeckManager.Instance.PlayerChallengeHand, true)).CreateChallenge();
            // The challenge is created from a card dealt into the player's challenge hand before
            // the map is entered.
            CardTableTests.EnterMap();
            Card[] dealt = Map.Instance.MapLayout.Slots.SelectMany(a_slot => a_slot.Cards).ToArray();
            CardTableDiscard discard = Get<CardTableDiscard>(TheGame.GetGameState<GameState_Post>(), "m_cardTableDiscard");
            CardContainer orbit = Get<CardParticleContainerController>(discard, "m_orbitController").Container;
            // Compared by reference rather than with Unity's equality, which treats destroyed
            // objects as null. The cards are destroyed by the time they are counted.
            HashSet<Card> orbited = new HashSet<Card>(ReferenceEqualityComparer.Instance);
            Menu scoreMenu = MenuManager.Instance.ScoreMenu;
            UIScoreDisplay scores = scoreMenu.GetComponentInChildren<UIScoreDisplay>(true);
            Player player = Player.Instance;
            // A won trial and a won adventure quest score their cards as Trial.ExecuteOutcome does, each in its category.
            player.AddScore(ScoreCategoryEnum.EncounterSucceed, "trial", 300, true, null, null);
            player.AddScore(ScoreCategoryEnum.AdventureQuestSuccess, "quest", 200, true, null, null);
            CardTableTests.Frames(0.1f);
            // Each score lands in its cards' category: 300 + 200 = 500 for the run.
            Assert.Equal(300, player.RunScoreStats[ScoreCategoryEnum.CompletedTrialCards].Get());
            Assert.Equal(200, player.RunScoreStats[ScoreCategoryEnum.CompletedAdventureCards].Get());
            Assert.Equal(500, player.CurrentScore);
            // Three cards were dealt: the entrance and the two encounters.
            Assert.Equal(3, dealt.Length);

            UISelectable other = Group(Manager<Menu>(), "Other", SelectionCategory.Main, "Other").DefaultSelectable;
            // A pending death, then TryEndRun, ends the run in GameState_Post.
            player.SetPendingDeath(PlayerDeathType.Wounds);
            Assert.True(player.TryEndRun());
            CardTableTests.Until(() => scoreMenu.gameObject.activeSelf);
            Assert.IsType<GameState_Post>(TheGame.ActiveGameState);
            // While the scores are up, a selectable in another menu can't be selected.
            Assert.False(UISelection.TrySelect(other));
            Assert.Equal(500, Get<UIScoreDisplayDiff>(scores, "m_totalDiff").Value);
            Assert.Equal(500, ScoreUtils.GetHighScoreTotal(ProfileManager.Instance.Profile, player.RunScore));
            // The platform's private fields hold the uploaded score and a leaderboard handle that
            // differs from the default.
            object steam = Fentera.Platform.PlatformLocator.GetCurrentPlatform();
            Assert.Equal(500, Get<int>(steam, "m_currentScore"));
            Assert.NotEqual(default(Steamworks.SteamLeaderboard_t), Get<Steamworks.SteamLeaderboard_t>(steam, "m_currentLeaderboard"));
            // Once the run is scored, its save data is cleared.
            Assert.Null(ProfileManager.Instance.Profile.SaveData);

            // the pad's d-pad left onto the restart button, its Select plays the challenge again (made anew, set up,
            // its dungeon dealt), not the challenge map; lost again with one won trial of 100, the rows show the run's
            // and the best run's tallies and scores (title, run's tally, best's tally, run's score, best's score)
            List<string> left = new List<string>();
            // Subscribed only now, so the states recorded start with Post's exit.
            TheGame.OnGameStateExited += a_state => left.Add(a_state.GetType().Name);
            UISelection dialog = UISelectionManager.GetSelection(SelectionCategory.Dialogue);
            CardTableTests.Until(() => dialog.HoveredObject != null);
            Assert.Equal("ScoresClose", dialog.HoveredObject?.name);
            CardTableTests.PadPress(InControl.InputControlType.DPadLeft);
            Assert.Equal("ScoresRestart", dialog.HoveredObject.name);
            CardTableTests.PadPress(InControl.InputControlType.Action1);
            CardTableTests.Until(() => TheGame.ActiveGameState is GameState_Map && CardTableTests.MapDealt());
            Assert.Equal(new[] { "GameState_Post", "GameState_ChallengeSetup" }, left);
            Assert.Equal("challenge_story", Challenge.Instance.Card.CardData.Id);
            // Read again, because the restart dealt a new dungeon.
            dealt = Map.Instance.MapLayout.Slots.SelectMany(a_slot => a_slot.Cards).ToArray();
            player.AddScore(ScoreCategoryEnum.EncounterSucceed, "trial", 100, true, null, null);
            player.SetPendingDeath(PlayerDeathType.Wounds);
            Assert.True(player.TryEndRun());
            CardTableTests.Until(() => scoreMenu.gameObject.activeSelf);
            // Each row reads title, run tally, best tally, run score, best score. The trials row
            // is this run's one trial for 100 against the best run's one for 300. The adventure
            // row is none this run against the best run's one for 200. The best stays the first
            // run's 500.
            Assert.Equal(new[] { "CompletedTrialCards 1 1 100 300", "CompletedAdventureCards 0 1 0 200", "SacrificedEquipment 0 0 0 0", "SacrificedBlessings 0 0 0 0", "WillingCurses 0 0 0 0" },
                Get<UIScoreDisplayRow[]>(scores, "m_rows").Select(a_row => string.Join(" ", Get<UILabel>(a_row, "m_rowTitleLabel").text, a_row.PrevRunTallyValue, a_row.BestRunTallyValue, a_row.PrevRunScoreValue, a_row.BestRunScoreValue)));

            // the pad's d-pad right onto its close button, its Select closes it: back to the challenge map
            List<string> entered = new List<string>();
            // Subscribed after the second scores are up, so only the states after the close are
            // recorded.
            TheGame.OnGameStateEntered += a_state => entered.Add(a_state.GetType().Name);
            CardTableTests.Until(() => dialog.HoveredObject != null);
            Assert.Equal("ScoresRestart", dialog.HoveredObject?.name);
            CardTableTests.PadPress(InControl.InputControlType.DPadRight);
            Assert.Equal("ScoresClose", dialog.HoveredObject.name);
            CardTableTests.PadPress(InControl.InputControlType.Action1);
            CardTableTests.Until(() =>
            {
                // Cards pass through the orbit while the wait runs, and it is empty by the end, so
                // its contents are gathered on every frame.
                orbited.UnionWith(orbit.Cards);
                return TheGame.ActiveGameState is GameState_ChallengeMap;
            });
            // Every dealt card went through the orbit at some point.
            Assert.Equal(dealt.Length, dealt.Count(orbited.Contains));
            Assert.Empty(orbit.Cards);
            // Unity's == is true for a destroyed object, so every dealt card is gone.
            Assert.All(dealt, a_card => Assert.True(a_card == null));
            Assert.Equal(new[] { "GameState_Start", "GameState_ChallengeMap" }, entered);
            Assert.Equal(ChallengeMap.Instance.ChallengeCardContainer, Challenge.Instance.Card.Container);
            // the pad hovers the section's button, which shows its challenge, then the challenge's tab
            UISelection main = UIChallengeMapMenu.Instance.SelectableGroup.Selection;
            CardTableTests.Until(() => main.HoveredObject?.GetComponent<UIChallengeNavTab>() != null);
            Assert.Equal("challenge_story", main.HoveredObject.GetComponent<UIChallengeNavTab>().ChallengeCardPrefab.CardData.Id);
            // the player owns an encounter card (as a player owns the initial deck's) and no companion: the pad's Select
            // on the tab opens the deck builder with its encounter mode alone
            Player.Instance.DeckCardSet.AddCard(CardTableScene.EncounterCardPrefab("trap"), false);
            // The deck builder opens with one mode, because the player owns no companion.
            CardTableTests.PadPress(InControl.InputControlType.Action1);
            // the deck builder opens; the pad's Cancel (its second action) goes back to the challenge map, whose menu
            // takes the selection again
            CardTableTests.Until(() => DeckBuilder.Instance.ModeSelectableGroup.Selection.LockedGroup == DeckBuilder.Instance.ModeSelectableGroup);
            Assert.IsType<EncounterDeckBuilderMode>(DeckBuilder.Instance.VisibleModes.Single());
            CardTableTests.PadPress(InControl.InputControlType.Action2);
            CardTableTests.Until(() => UIChallengeMapMenu.Instance.SelectableGroup.Selection.LockedGroup == UIChallengeMapMenu.Instance.SelectableGroup);
            Assert.IsType<GameState_ChallengeMap>(TheGame.ActiveGameState);
            Assert.False(MenuManager.Instance.DeckBuilderSelectModeMenu.gameObject.activeSelf);
        }

        // A story challenge chosen on the challenge map and won, whose win unlocks the next tier's challenge: once the
        // scoreboard is closed with the pad, the challenge map shows its section again and plays its unlock sequence
        // to its end (its state machine left), the tabs unlocked; the pad moves to the next challenge's tab, and its
        // Select opens the deck builder for it. The last result is cleared.
        [Fact]
        public void WonRunUnlocksTheNextChallengeOnTheChallengeMap()
        {
            CardTableScene.Build();
            CardTableScene.Scene<CardTableChallengeProps>();
            Card[] encounters = { CardTableScene.EncounterCardPrefab("food"), CardTableScene.EncounterCardPrefab("gold") };
            ChallengeCard story = ScoredStory("challenge_story", encounters), next = ScoredStory("challenge_next", encounters);
            ChallengeSet set = ChallengeManager.Instance.ChallengeSet;
            // The first tier holds only the story. The tier added next holds the next challenge.
            Boot.Set(set.ChallengeTiers.First(), "m_challengeCardLinks", new List<CardLink> { new CardLink(story) });
            ChallengeTier tier = (ChallengeTier)Boot.EditorDefaults(set.gameObject.AddComponent<ChallengeTier>());
            Boot.Set(tier, "m_requisite", 1);
            Boot.Set(tier, "m_challengeCardLinks", new List<CardLink> { new CardLink(next) });
            // Init runs after the new tier is added, so the set includes it.
            set.Init();
            CardTableScene.Pins(story, next);
            // the player owns a companion won in the story; the pad touched at the start screen hovers, on the
            // challenge map, the section, then the story's tab; its Select opens the deck builder, the companion its
            // deck's one choice, and its third action starts the run
            CardTableScene.Companion("boar", CompanionType.Colbjorn, story);
            CardTableTests.Until(() => MenuManager.Instance.CurrentMenu(MenuManager.StackPriority.Primary).name == "StartScreenReady");
            CardTableTests.PadPress(InControl.InputControlType.DPadDown);
            TheGame.SetActiveGameState<GameState_ChallengeMap>();
            UISelection main = UIChallengeMapMenu.Instance.SelectableGroup.Selection;
            CardTableTests.Until(() => main.HoveredObject?.GetComponent<UIChallengeNavTab>() != null);
            Assert.Same(story, main.HoveredObject.GetComponent<UIChallengeNavTab>().ChallengeCardPrefab);
            CardTableTests.PadPress(InControl.InputControlType.Action1);
            CardTableTests.Until(() => DeckBuilder.Instance.ModeSelectableGroup.Selection.SelectedGroup == DeckBuilder.Instance.ModeSelectableGroup);
            CardTableTests.PadPress(InControl.InputControlType.Action3);
            CardTableTests.Until(() => TheGame.ActiveGameState is GameState_Map && CardTableTests.MapDealt());

            // The challenge is marked as won directly, and then the run is ended.
            Challenge.Instance.SetStatus(Challenge.StatusType.Success);
            Assert.True(Player.Instance.TryEndRun());
            UISelection dialog = UISelectionManager.GetSelection(SelectionCategory.Dialogue);
            CardTableTests.Until(() => dialog.HoveredObject != null);
            Assert.Equal("ScoresClose", dialog.HoveredObject.name);
            CardTableTests.PadPress(InControl.InputControlType.Action1);
            CardTableTests.Until(() => TheGame.ActiveGameState is GameState_ChallengeMap);
            // The last result is still set when the map is entered; the map's unlock sequence
            // clears it later.
            Assert.Equal("challenge_story", ProfileManager.Instance.Profile.LastChallengeResult.ChallengeId);

            // the map shows its section again: its unlock sequence runs to its end, which clears the last result
            CardTableTests.Until(() => ProfileManager.Instance.Profile.LastChallengeResult == null && main.HoveredObject?.GetComponent<UIChallengeNavTab>() != null);
            UIChallengeNavTab[] tabs = UIChallengeMapMenu.Instance.GetComponentsInChildren<UIChallengeNavTab>();
            Assert.Equal(new[] { "challenge_story", "challenge_next" }, tabs.Where(a_tab => !a_tab.Locked).Select(a_tab => a_tab.ChallengeCardPrefab.name));
            // the tab hovered is the one chosen before the run (the nav's history of the session); the d-pad moves on
            // to the next challenge's
            Assert.Same(story, main.HoveredObject.GetComponent<UIChallengeNavTab>().ChallengeCardPrefab);
            CardTableTests.PadPress(InControl.InputControlType.DPadRight);
            Assert.Same(next, main.HoveredObject.GetComponent<UIChallengeNavTab>().ChallengeCardPrefab);
            CardTableTests.PadPress(InControl.InputControlType.Action1);
            CardTableTests.Until(() => DeckBuilder.Instance.ModeSelectableGroup.Selection.LockedGroup == DeckBuilder.Instance.ModeSelectableGroup);
            Assert.Equal("challenge_next", Challenge.Instance.Card.CardData.Id);
        }

        // Back at the start with challenges played and no tokens waiting, the attract screen deals a card per
        // campaign challenge (the first scene's and three more), the attract camera, music and menu come up, and its
        // start button is the one that answers.
        [Fact]
        public void AttractDealsTheChallengeCardsFromTheStart()
        {
            Table();
            Deck();
            Campaign(ChallengeCardPrefab("first"), ChallengeCardPrefab("second"), ChallengeCardPrefab("third"));
            // With one challenge attempted and no token pending, the start goes on to the attract.
            ProfileManager.Instance.Profile.ChallengeData.Add(new Fentera.Data.ChallengeData { Id = "first", TimesAttempted = 1 });
            GameState_Attract attract = (GameState_Attract)TheGame.GetGameState<GameState_Attract>();
            Menu menu = Get<Menu>(attract, "m_attractMenu");
            SoundSet music = Get<SoundSet>(attract, "m_music");
            AttractCardContainerController cards = Get<AttractCardContainerController>(attract, "m_cardController");
            AttractScreen screen = Get<AttractScreen>(attract, "m_attractScreen");
            UISelectable other = Group(Manager<Menu>(), "Other", SelectionCategory.Main, "Other").DefaultSelectable;
            Frames(1);

            TheGame.SetActiveGameState<GameState_Start>();
            Frames(300);
            Assert.IsType<GameState_Attract>(TheGame.ActiveGameState);
            // Four cards: the first scene's campaign challenge and the three added here.
            Assert.Equal(4, cards.Cards.Count);
            Assert.Equal(CardCamera.Instance.AttractCamera, CardCamera.Instance.TopCamera);
            Assert.Equal(music, MusicManager.Instance.CurrentMusic);
            Assert.True(menu.gameObject.activeSelf);
            Assert.False(UISelection.TrySelect(other));
            Assert.True(screen.Selectable.IsSelectable);
        }

        // Token unlock, entered as the start and the credits enter it with tokens won and not yet activated: the tokens
        // float up and are picked in turn (only the one offered answers), then the challenge map comes up.
        [Fact]
        public void TokenUnlockActivatesEachPendingTokenThenShowsTheChallengeMap()
        {
            TokenManager tokens = Table();
            Manager<TokenPositions>(a_positions =>
            {
                TokenFloater floater = Boot.Child<TokenFloater>(a_positions, "Floater");
                Boot.OwnChildren(floater);
                Boot.Set(floater, "m_selectableGroup", Group(floater, "Tokens", SelectionCategory.Main));
                Boot.Set(a_positions, "m_tokenFloater", floater);
            });
            Deck();
            Token[] pending = { MakeToken(), MakeToken() };
            foreach (Token token in pending)
                tokens.AddToPendingActivation(token);
            ChallengeMapWithMenu();
            Frames(1);

            TheGame.SetActiveGameState<GameState_TokenUnlock>();
            Frames(120);
            Assert.IsType<GameState_TokenUnlock>(TheGame.ActiveGameState);
            // Only the first pending token answers; the second waits its turn.
            Assert.False(UISelection.TrySelect(pending[1].Selectable));
            Assert.True(UISelection.TrySelect(pending[0].Selectable));
            Frames(120);
            // Unity's == is true once the activated token has been destroyed.
            Assert.True(pending[0] == null);
            Assert.True(UISelection.TrySelect(pending[1].Selectable));
            Frames(120);
            Assert.True(pending[1] == null);
            Assert.IsType<GameState_ChallengeMap>(TheGame.ActiveGameState);
        }

        // The demo's end: its menu up, its continue button the only one that answers; continue drops the tokens
        // still pending and restarts the game (the profile deleted, the scene cleared).
        [Fact]
        public void DemoEndContinueDropsPendingTokensAndRestarts()
        {
            GameState_DemoEnd state = (GameState_DemoEnd)TheGame.GetGameState<GameState_DemoEnd>();
            Menu menu = Get<Menu>(state, "m_demoEndMenu");
            UISelectableGroup group = state.GetComponent<UISelectableGroup>();
            UISelectable other = Group(Manager<Menu>(), "Other", SelectionCategory.Menu, "Other").DefaultSelectable;
            TokenManager tokens = TokenManager.Instance;
            Token[] pending = { MakeToken(), MakeToken() };
            tokens.Pending.AddRange(pending);
            Frames(1);

            TheGame.SetActiveGameState<GameState_DemoEnd>();
            Frames(2);
            Assert.True(menu.gameObject.activeSelf);
            Assert.False(UISelection.TrySelect(other));

            // The state's own group is the one that answers, through its default selectable.
            Assert.True(UISelection.TrySelect(group.DefaultSelectable));
            Frames(60);
            Assert.All(pending, t => Assert.True(t == null));
            // No boot follows here, so the game stays null after the restart.
            Assert.Null(TheGame);
        }

        // A new player's New game: GameState_Start's first run enters the intro, on the card table, which starts the
        // first campaign challenge (its dungeon dealt unseen), shows the intro's items (one registered twice, shown
        // once), deals the campaign's two challenge cards in its attract, and hands on to the map.
        [Fact]
        public void IntroStartsTheFirstChallengeAndHandsOnToTheMap()
        {
            CardTableScene.Build();
            Campaign(ChallengeCardPrefab("challenge_first"), ChallengeCardPrefab("second"));
            ChallengeCard first = ChallengeManager.Instance.FirstCampaignChallengeCard;
            first.gameObject.AddComponent<LocalStringLibrary>();
            CardTableScene.Furnish(first.ChallengePrefab,
                CardTableScene.EncounterCardPrefab("food"), CardTableScene.EncounterCardPrefab("gold"));
            // a new player's disguise, handed out with the first challenge's default equipment: blank models in the bundles
            EquipmentCard Disguise<TRef, TEquipment>(string a_id, string a_field) where TRef : EquipmentRef where TEquipment : Equipment
            {
                EquipmentCard card = CardTableScene.EquipmentCardPrefab<TRef>(a_id);
                TEquipment equipment = CardTableScene.BlankEquipment<TEquipment>(card, a_field);
                Boot.Set(equipment, "m_maleModelPrefab", "player_armour:male");
                Boot.Set(equipment, "m_femaleModelPrefab", "player_armour:female");
                return card;
            }
            CustomisationHelper helper = Manager<CustomisationHelper>(a_helper =>
            {
                Boot.Set(a_helper, "m_hoodDisguise", Disguise<HelmRef, Helm>("hood_disguise", "m_helm"));
                Boot.Set(a_helper, "m_armorDisguise", Disguise<ArmourRef, Armour>("armour_disguise", "m_armour"));
            });
            Boot.Set(CardTableManager.Instance, "m_customisationHelper", helper);
            // this content is in the game's bundles, loaded before the bookmark that GameState_Profile reverts to
            typeof(AssetManager).GetMethod("SetBookmark", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(AssetManager.Instance, null);
            Intro intro = Manager<Intro>(a_intro =>
            {
                CardTableScene.Fill(a_intro, a_intro, 4);
                Get<Model>(a_intro, "m_sunsetQuadPrefab").gameObject.AddComponent<MeshRenderer>();
                LimitCardContainerLayout layout = Boot.LimitLayout();
                // A limit of 2 fits the campaign's two challenge cards that the intro's attract
                // deals.
                Boot.Set(layout, "m_limit", 2);
                Boot.Set(Get<DealSequenceCardContainerController>(a_intro, "m_cardController").Container, "m_layoutPrefab", layout);
            });
            Menu menu = Get<Menu>(TheGame.GetGameState<GameState_Intro>(), "m_introMenu");
            IntroItem[] items = { Manager<IntroItem>(), Manager<IntroItem>() };
            GameObject[] shown = items.Select(a_item => Boot.ChildObject(a_item, "Lantern")).ToArray();
            for (int i = 0; i < items.Length; i++)
                Boot.Set(items[i], "m_objects", new[] { shown[i] });
            List<string> entered = new List<string>();
            TheGame.OnGameStateEntered += a_state => entered.Add(a_state.GetType().Name);
            CardTableTests.Until(() => Boot.Press("NewGame"));
            Frames(1);
            // items[0] is registered again after the intro already holds it, and the list still
            // counts two items.
            intro.RegisterIntroItem(items[0]);
            CardTableTests.Until(() => menu.gameObject.activeSelf);
            Assert.IsType<GameState_Intro>(TheGame.ActiveGameState);
            Assert.Equal(2, Get<List<IntroItem>>(intro, "m_introItems").Count);
            Assert.All(shown, a_object => Assert.True(a_object.activeSelf));
            // Starting the challenge records its attempt, which makes 1 for a new player.
            Assert.Equal(1, ProfileManager.Instance.Profile.ChallengeData.Single(a_data => a_data.Id == "challenge_first").TimesAttempted);
            // Three slots hold one card each: the entrance and the two encounters.
            Assert.Equal(3, Map.Instance.MapLayout.Slots.Count(a_slot => a_slot.Cards.Count == 1));
            Inventory.Data inventory = Player.Instance.InventoryData;
            Assert.Equal(new[] { "hood_disguise", "armour_disguise" }, new[] { inventory.Helm?.Card.CardData.Id, inventory.Armour?.Card.CardData.Id });

            Frames(300);
            // Profile comes first because New game enters it before the start, the intro and the
            // map.
            Assert.Equal(new[] { "GameState_Profile", "GameState_Start", "GameState_Intro", "GameState_Map" }, entered);
            Assert.Equal(2, Get<DealSequenceCardContainerController>(intro, "m_cardController").Container.Cards.Count);
            // the challenge's analytics outlive the scene (a static the game never clears): the other tests start none
            typeof(Analytics).GetField("m_challengePrefix", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
