extern alias GameLib;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.CardTableTests;
using TheGame = GameLib::Game;

namespace Game.Tests
{
    [Collection("EngineLoop")]
    public class CustomisationTests : System.IDisposable
    {
        public void Dispose()
        {
            // Each test builds its own scene through Boot, so Boot is stopped after every test.
            Boot.Stop();
        }

        // The first-run helper's gender choice as the editor has it: its menu, a carousel of the two gender cards.
        static CarouselBrowser GenderChoice()
        {
            GameObject go = new GameObject("CustomisationHelper");
            // The object stays inactive while its fields are set, so the components' Awake and
            // OnEnable run only once it is fully wired at activation.
            go.SetActive(false);
            CustomisationHelper helper = (CustomisationHelper)Boot.EditorDefaults(go.AddComponent<CustomisationHelper>());
            Boot.Set(helper, "m_genderChoiceMenu", Boot.MenuObject("GenderChoice"));
            CarouselBrowser browser = Carousel(helper);
            CustomisationCard Gender(string a_id, PlayerGender a_gender)
            {
                CustomisationCard card = CardTableScene.CardPrefab<CustomisationCard>(a_id);
                Boot.Set(card, "m_gender", a_gender);
                return card;
            }
            Boot.Set(helper, "m_genderCardSet", CardTableScene.CardSetPrefab("genders", Gender("gender_male", PlayerGender.Male), Gender("gender_female", PlayerGender.Female)));
            CardTableScene.Fill(helper, helper, 2);
            // the intro whose attract the choice ends
            CardTableScene.Fill(Boot.EditorDefaults(go.AddComponent<Intro>()), helper, 4);
            // The helper is registered with the CardTableManager before activation.
            Boot.Set(CardTableManager.Instance, "m_customisationHelper", helper);
            go.SetActive(true);
            return browser;
        }

        static System.Collections.IEnumerator Dealt(System.Collections.IEnumerator a_routine, System.Action a_done)
        {
            // The routine runs on the CardTableManager's coroutine runner, and a_done is called
            // only after it finishes.
            yield return CardTableManager.Instance.StartCoroutine(a_routine);
            a_done();
        }

        // A new player's first challenge on the map: the dealer deals the two gender cards onto the carousel; a press on
        // the card behind only brings it to the front, a press on the front card chooses it as the player's gender.
        [Fact]
        public void FirstRunGenderChoiceSetsThePlayersGender()
        {
            CardTableScene.Build();
            CardTableScene.CreateChallenge(CardTableScene.EncounterCardPrefab("food"), CardTableScene.EncounterCardPrefab("gold"));
            CarouselBrowser browser = GenderChoice();
            // The gender starts unchosen; it must stay unset until the front card is pressed.
            ProfileManager.Instance.Profile.CustomisationData.GenderSet = false;
            // as the intro starts the first challenge: its dungeon set up unseen, then the map entered
            bool dealt = false;
            CardTableManager.Instance.StartCoroutine(Dealt(CardTableManager.Instance.SilentDungeonSetup((ITransition)TheGame.Instance.GetGameState<GameState_Intro>()), () => dealt = true));
            Until(() => dealt);
            // Both statics are set before the map state becomes active, so its entry sees a first
            // run with the intro camera transition.
            GameState_Map.FirstChallengeRun = true;
            GameState_Map.MAP_TRANSITION = GameState_Map.MapCameraTransition.Intro;
            TheGame.Instance.SetActiveGameState<GameState_Map>();
            // Both cards dealt and a default selectable set mean the carousel can take input. One
            // more 30 fps frame lets it settle.
            Until(() => browser.Container.Cards.Count == 2 && browser.Container.SelectableGroup.DefaultSelectable != null);
            EngineLoop.Step(1f / 30f);

            // The menu field is private, so it is read by reflection from the live helper.
            Menu choice = (Menu)typeof(CustomisationHelper).GetField("m_genderChoiceMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(CustomisationHelper.Instance);
            Assert.True(MenuManager.Instance.StackContains(choice));
            CustomisationCard front = (CustomisationCard)browser.FrontCard;
            CustomisationCard back = (CustomisationCard)browser.Container.Cards.Single(a_card => a_card != front);
            // The first press on the back card only brings it to the front.
            Assert.True(UISelection.TrySelect(back.Selectable));
            Until(() => browser.FrontCard == back);
            Assert.Same(back, browser.FrontCard);
            // Bringing a card to the front does not choose it.
            Assert.False(ProfileManager.Instance.Profile.CustomisationData.GenderSet);
            // A second press on the same card, now in front, chooses it.
            Assert.True(UISelection.TrySelect(back.Selectable));
            // The carousel is emptied once the choice is made.
            Until(() => browser.Container.Cards.Count == 0);
            Assert.True(ProfileManager.Instance.Profile.CustomisationData.GenderSet);
            Assert.Equal(back.Gender, Player.Instance.Customisation.Gender);
            // the choice's menu closed, the map's menu back on top, the rest of the look set by default
            Until(() => MenuManager.Instance.CurrentMenu(MenuManager.StackPriority.Primary) == MenuManager.Instance.MapMenu);
            Assert.False(MenuManager.Instance.StackContains(choice));
            // The parts of the look not chosen take their defaults; Style reads 1.
            Assert.Equal(1, ProfileManager.Instance.Profile.CustomisationData.Style);
            // the first run goes on to the map (its challenge card shown where the token manager stands it) and is over
            Until(MapDealt);
            // The first-run flag is cleared once the map has been dealt.
            Assert.False(GameState_Map.FirstChallengeRun);
        }
    
        // The campfire's customisation scene as the editor has it: its manager with the player's display (a blank model a
        // gender, the default armour) and the UI prefab (a slot a customisation type, its card set of the types).
        static void CustomisationScene()
        {
            GameObject go = new GameObject("CustomisationScene");
            go.SetActive(false);
            // The object stays inactive while it is built, as in the gender choice, so nothing
            // wakes half-wired.
            CustomisationManager manager = (CustomisationManager)Boot.EditorDefaults(go.AddComponent<CustomisationManager>());
            // the UI prefab with the carousel a choice is dealt on (a state's and the UI's)
            UICustomisation ui = CardTableScene.Prefab<UICustomisation>();
            CarouselBrowser carousel = Carousel(ui);
            Boot.Set(manager, "m_customisationPrefab", ui);
            CardTableScene.Fill(manager, manager, 4);
            CardTableScene.Fill(ui, ui, 3);
            CustomisedModelDisplay display = manager.CustomModelDisplay;
            foreach (string gender in new[] { "male", "female" })
            {
                CustomisationModel model = Boot.Child<CustomisationModel>(display, gender);
                Model body = CardTableScene.AnimatedModel(gender, null);
                Boot.EditorDefaults(body.gameObject.AddComponent<PlayerSkin>());
                Boot.Set(model, "m_modelPrefab", body);
                Boot.Set(display, "m_" + gender + "Model", model);
            }
            // the customisation's animations a gender set, which turn the model to face the player, then idle
            RuntimeAnimatorController animations = new RuntimeAnimatorController();
            foreach (string anim in new[] { CustomisationModel.Anim_CustomizationIdle, CustomisationModel.Anim_CustomisationTurn, CustomisationModel.Anim_CustomisationTurnIdle })
                animations.AddState(new AnimationClip { name = anim, length = 0.5f }, anim, CustomisationModel.Anim_CustomizationIdle);
            AssetBundleManager.Instance.RegisterAsset("player_customisation", "animations", animations);
            foreach (PlayerGender gender in new[] { PlayerGender.Male, PlayerGender.Female })
                Boot.Set(Player.Instance.Customisation.LoadGenderSet(gender), "m_customisationAnimatorController", "player_customisation:animations");
            Armour armour = CardTableScene.Prefab<Armour>();
            Boot.Set(armour, "m_maleModelPrefab", "player_armour:male");
            Boot.Set(armour, "m_femaleModelPrefab", "player_armour:female");
            Boot.Set(display, "m_defaultArmour", armour);
            List<Card> cards = new List<Card>();
            foreach (CustomisationCard.CustomisationType type in new[] { CustomisationCard.CustomisationType.Gender, CustomisationCard.CustomisationType.Origin, CustomisationCard.CustomisationType.Style, CustomisationCard.CustomisationType.Sigil, CustomisationCard.CustomisationType.Colour, CustomisationCard.CustomisationType.Warpaint })
            {
                UICustomisationSlot slot = ui.GetSlot(type);
                Boot.Set(slot, "m_cardType", type);
                slot.Selectable.gameObject.AddComponent<BoxCollider>();
                Boot.EditorDefaults(slot.gameObject.AddComponent<TweenPosition>());
                // Two cards per type, so every carousel has a front card and one behind it.
                for (int i = 0; i < 2; i++)
                {
                    CustomisationCard card = CardTableScene.CardPrefab<CustomisationCard>(type + "_" + i);
                    Boot.Set(card, "m_type", type);
                    card.CardData.InstanceId = ""; // as the editor serializes a string: the UI deals the asset's own data
                    Boot.Set(card, "m_customisationIndex", i);
                    // The card's index doubles as its value. Gender card 1 gets m_gender 1; every
                    // other type gets it as m_ethnicity.
                    Boot.Set(card, type == CustomisationCard.CustomisationType.Gender ? "m_gender" : "m_ethnicity", i);
                    cards.Add(card);
                }
            }
            // its states
            UICustomisationStateMachine machine = (UICustomisationStateMachine)typeof(UICustomisation).GetField("m_stateMachine", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ui);
            // its sub-carousel of a card's colours, with its buttons
            CardTableScene.Fill(carousel, carousel, 2);
            // The sub-carousel's container is private to the browser, so its layout prefab is set
            // through reflection.
            Boot.Set(typeof(CarouselBrowser).GetField("m_subCarouselContainer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(carousel), "m_layoutPrefab", CardTableScene.Prefab<CarouselLayout>());
            // States are listed In, Summary, ChooseCarousel, Out. Only ChooseCarousel is given the
            // carousel.
            Boot.Set(machine, "m_states", new UICustomisationState[] { State<UICustomisationState_In>(machine), State<UICustomisationState_Summary>(machine), State<UICustomisationState_ChooseCarousel>(machine, carousel), State<UICustomisationState_Out>(machine) });
            // the player's palettes of hair and warpaint colours, two each
            HairColourDefinitions hair = ScriptableObject.CreateInstance<HairColourDefinitions>();
            // Two default entries, so each palette has two colours.
            Boot.Set(hair, "m_hairColours", new HairColourDefinitions.HairColourDefinition[2]);
            Boot.Set(Player.Instance.Customisation, "m_hairColours", hair);
            WarpaintColourDefinitions warpaint = ScriptableObject.CreateInstance<WarpaintColourDefinitions>();
            Boot.Set(warpaint, "m_warpaintColourDefinitions", new WarpaintColourDefinitions.WarpaintColourDefinition[2]);
            Boot.Set(Player.Instance.Customisation, "m_warpaintColours", warpaint);
            // the warpaint set the player's look loads once a warpaint is set (the choice's save sets it)
            PlayerWarpaintSet warpaints = CardTableScene.Prefab<PlayerWarpaintSet>();
            AssetBundleManager.Instance.RegisterAsset("customisation_warpaint", "warpaints", warpaints.gameObject);
            Boot.Set(Player.Instance.Customisation, "m_warpaintSet", "customisation_warpaint:warpaints");
            Boot.Set(ui, "m_customisationCardSet", CardTableScene.CardSetPrefab("customisation", cards.ToArray()));
            go.SetActive(true);
        }

        static UICustomisationState State<T>(Component a_machine, CarouselBrowser a_carousel = null) where T : UICustomisationState
        {
            T state = (T)Boot.EditorDefaults(Boot.ChildObject(a_machine, typeof(T).Name).AddComponent<T>());
            // Only states that browse a carousel get one; the others keep their default.
            if (a_carousel != null) Boot.Set(state, "m_carouselBrowser", a_carousel);
            CardTableScene.Fill(state, state, 1);
            return state;
        }

        static CarouselBrowser Carousel(Component a_parent)
        {
            GameObject carousel = Boot.ChildObject(a_parent, "Carousel");
            CardContainer container = (CardContainer)Boot.EditorDefaults(carousel.AddComponent<CardContainer>());
            Boot.Set(container, "m_layoutPrefab", CardTableScene.Prefab<CarouselLayout>());
            Boot.Set(container, "m_cardsSelectable", true);
            Boot.Set(container, "m_selectableGroup", Boot.EditorDefaults(carousel.AddComponent<UISelectableGroup>()));
            CarouselBrowser browser = (CarouselBrowser)Boot.EditorDefaults(carousel.AddComponent<CarouselBrowser>());
            // Every parent passed in must have an m_carouselBrowser field for this to set.
            Boot.Set(a_parent, "m_carouselBrowser", browser);
            return browser;
        }

        // The challenge map's campfire: one location, the helper's one customisation scene, the campfire card.
        static void Campfire()
        {
            GameObject map = ChallengeMap.Instance.gameObject;
            // The map is inactive while its location is added, so the locations component wakes
            // with the location already in place.
            map.SetActive(false);
            GameObject location = Boot.ChildObject(ChallengeMap.Instance, "Location");
            CardTableScene.Fill(Boot.EditorDefaults(location.AddComponent<ChallengeMapLocation>()), location.GetComponent<ChallengeMapLocation>(), 1);
            Boot.Animated(location.GetComponent<ChallengeMapLocation>().AnimatedProp);
            CardTableScene.Fill(Boot.EditorDefaults(map.AddComponent<ChallengeMapLocations>()), ChallengeMap.Instance, 2);
            map.SetActive(true);
            GameObject go = new GameObject("CustomisationHelper");
            go.SetActive(false);
            CustomisationHelper helper = (CustomisationHelper)Boot.EditorDefaults(go.AddComponent<CustomisationHelper>());
            Carousel(helper);
            CardTableScene.Fill(helper, helper, 2);
            // The helper knows a single customisation scene, the campfire.
            Boot.Set(helper, "m_CustomisationScenes", new[] { Boot.SceneAsset("campfire", "customisation:campfire.unity") });
            Boot.Set(CardTableManager.Instance, "m_customisationHelper", helper);
            go.SetActive(true);
            GameState enter = TheGame.Instance.GetGameState<GameState_Customisation_In>();
            Menu menu = Boot.MenuObject("Customisation");
            Boot.Set(helper, "m_CustomisationMenu", menu);
            Boot.Set(enter, "m_customisationHelper", helper);
            Boot.Set(enter, "m_customisationMenu", menu);
            Boot.Set(TheGame.Instance.GetGameState<GameState_Customisation_Out>(), "m_customisationMenu", menu);
            Boot.Set(TheGame.Instance.GetGameState<GameState_Customisation>(), "m_CustomisationHelper", helper);
            Boot.Set(TheGame.Instance.GetGameState<GameState_Customisation_Out>(), "m_CustomisationHelper", helper);
            foreach (GameState state in new[] { enter, TheGame.Instance.GetGameState<GameState_Customisation_Out>() })
                CardTableScene.Fill(state, state, 2);
            // The campfire card that GameState_Customisation_In deals on entry.
            Boot.Set(enter, "m_campfireCard", new CardLink(CardTableScene.EncounterCardPrefab("campfire")));
        }

        // At the campfire the player's look is changed in the customisation scene: GameState_Customisation_In deals the
        // campfire card and loads the scene, the UI deals each slot its cards; the sigil slot's two cards are dealt on
        // the carousel (the current sigil in front), a press on the card behind only brings it to the front, a second
        // press chooses it; the play button saves the look and GameState_Customisation_Out returns to the challenge map.
        [Fact]
        public void CampfireCustomisationKeepsTheChosenSigil()
        {
            CardTableScene.Build();
            CardTableScene.CreateChallenge(CardTableScene.EncounterCardPrefab("food"), CardTableScene.EncounterCardPrefab("gold"));
            Campfire();
            CustomisationScene();
            List<string> entered = new List<string>();
            // Every state entered from here on is recorded, to check the order of the round trip.
            TheGame.Instance.OnGameStateEntered += a_state => entered.Add(a_state.GetType().Name);
            ChallengeMap.Instance.LoadCustomisation();
            UICustomisationStateMachine machine = null;
            // The machine is assigned inside the lambda, so it holds the found state machine once
            // the wait ends.
            Until(() => (machine = Object.FindObjectOfType<UICustomisationStateMachine>()) != null && machine.ActiveState is UICustomisationState_Summary);
            UICustomisationSlot sigils = Object.FindObjectsOfType<UICustomisationSlot>().Single(a_slot => a_slot.gameObject.activeInHierarchy && a_slot.CardType == CustomisationCard.CustomisationType.Sigil);
            Assert.Equal(2, sigils.Container.Cards.Count);
            // The player's sigil starts at 0 and is expected to be 1 once the back card is chosen.
            Assert.Equal(0, Player.Instance.Customisation.Sigil);
            Assert.True(CardTableTests.Press(sigils.Selectable));
            // The carousel field is private to the ChooseCarousel state, so it is read by
            // reflection from the machine's one such state.
            CarouselBrowser browser = (CarouselBrowser)typeof(UICustomisationState_ChooseCarousel).GetField("m_carouselBrowser", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(machine.States.OfType<UICustomisationState_ChooseCarousel>().Single());
            Until(() => browser.Container.Cards.Count == 2 && browser.Container.SelectableGroup.DefaultSelectable != null);
            EngineLoop.Step(1f / 30f);
            CustomisationCard front = (CustomisationCard)browser.FrontCard;
            CustomisationCard back = (CustomisationCard)browser.Container.Cards.Single(a_card => a_card != front);
            // The current sigil, index 0, is dealt in front.
            Assert.Equal(0, front.CustomisationIndex);
            Assert.True(UISelection.TrySelect(back.Selectable));
            Until(() => browser.FrontCard == back);
            // Bringing the card forward keeps the machine in ChooseCarousel; only the second press
            // returns to Summary.
            Assert.IsType<UICustomisationState_ChooseCarousel>(machine.ActiveState);
            Assert.True(UISelection.TrySelect(back.Selectable));
            Until(() => machine.ActiveState is UICustomisationState_Summary);
            // The chosen card comes back as the sigil slot's first card.
            Assert.Same(back, sigils.Container.Cards[0]);
            // the nav bar's play button (F3, the pad's third action) ends the customisation
            PadPress(InControl.InputControlType.Action3);
            Until(() => TheGame.Instance.ActiveGameState is GameState_ChallengeMap);
            Assert.Equal(new[] { "GameState_Customisation_In", "GameState_Customisation", "GameState_Customisation_Out", "GameState_ChallengeMap" }, entered);
            // Both the live look and the saved profile hold the new sigil.
            Assert.Equal(1, Player.Instance.Customisation.Sigil);
            Assert.Equal(1, ProfileManager.Instance.Profile.CustomisationData.Sigil);
            // Leaving the customisation scene removes its manager.
            Assert.Null(CustomisationManager.Instance);
        }
    }
}
