extern alias GameLib;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using TheGame = GameLib::Game;

namespace Game.Tests
{
    [Collection("EngineLoop")]
    public class CustomisationTests : System.IDisposable
    {
        public void Dispose()
        {
            Boot.Stop();
        }

        static void Until(System.Func<bool> a_condition)
        {
            for (int frame = 0; frame < 1800 && !a_condition(); frame++) EngineLoop.Step(1f / 30f);
        }

        // The first-run helper's gender choice as the editor has it: its menu, a carousel of the two gender cards.
        static CarouselBrowser GenderChoice()
        {
            GameObject go = new GameObject("CustomisationHelper");
            go.SetActive(false);
            CustomisationHelper helper = (CustomisationHelper)Boot.EditorDefaults(go.AddComponent<CustomisationHelper>());
            Boot.Set(helper, "m_genderChoiceMenu", Boot.MenuObject("GenderChoice"));
            GameObject carousel = Boot.ChildObject(helper, "Carousel");
            CardContainer container = (CardContainer)Boot.EditorDefaults(carousel.AddComponent<CardContainer>());
            Boot.Set(container, "m_layoutPrefab", CardTableScene.Prefab<CarouselLayout>());
            Boot.Set(container, "m_cardsSelectable", true);
            Boot.Set(container, "m_selectableGroup", Boot.EditorDefaults(carousel.AddComponent<UISelectableGroup>()));
            CarouselBrowser browser = (CarouselBrowser)Boot.EditorDefaults(carousel.AddComponent<CarouselBrowser>());
            Boot.Set(helper, "m_carouselBrowser", browser);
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
            Boot.Set(CardTableManager.Instance, "m_customisationHelper", helper);
            go.SetActive(true);
            return browser;
        }

        static System.Collections.IEnumerator Dealt(System.Collections.IEnumerator a_routine, System.Action a_done)
        {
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
            ProfileManager.Instance.Profile.CustomisationData.GenderSet = false;
            // as the intro starts the first challenge: its dungeon set up unseen, then the map entered
            bool dealt = false;
            CardTableManager.Instance.StartCoroutine(Dealt(CardTableManager.Instance.SilentDungeonSetup((ITransition)TheGame.Instance.GetGameState<GameState_Intro>()), () => dealt = true));
            Until(() => dealt);
            GameState_Map.FirstChallengeRun = true;
            GameState_Map.MAP_TRANSITION = GameState_Map.MapCameraTransition.Intro;
            TheGame.Instance.SetActiveGameState<GameState_Map>();
            Until(() => browser.Container.Cards.Count == 2 && browser.Container.SelectableGroup.DefaultSelectable != null);
            EngineLoop.Step(1f / 30f);

            Menu choice = (Menu)typeof(CustomisationHelper).GetField("m_genderChoiceMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(CustomisationHelper.Instance);
            Assert.True(MenuManager.Instance.StackContains(choice));
            CustomisationCard front = (CustomisationCard)browser.FrontCard;
            CustomisationCard back = (CustomisationCard)browser.Container.Cards.Single(a_card => a_card != front);
            Assert.True(UISelection.TrySelect(back.Selectable));
            Until(() => browser.FrontCard == back);
            Assert.Same(back, browser.FrontCard);
            Assert.False(ProfileManager.Instance.Profile.CustomisationData.GenderSet);
            Assert.True(UISelection.TrySelect(back.Selectable));
            Until(() => browser.Container.Cards.Count == 0);
            Assert.True(ProfileManager.Instance.Profile.CustomisationData.GenderSet);
            Assert.Equal(back.Gender, Player.Instance.Customisation.Gender);
            // the choice's menu closed, the map's menu back on top, the rest of the look set by default
            Until(() => MenuManager.Instance.CurrentMenu(MenuManager.StackPriority.Primary) == MenuManager.Instance.MapMenu);
            Assert.False(MenuManager.Instance.StackContains(choice));
            Assert.Equal(1, ProfileManager.Instance.Profile.CustomisationData.Style);
            // the first run's flag, left up where the challenge card's deal stops (no container for it here)
            GameState_Map.FirstChallengeRun = false;
        }
    }
}
