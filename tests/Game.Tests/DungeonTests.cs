extern alias GameLib;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.CardTableTests;

namespace Game.Tests
{
    /// <summary>
    /// Shares the engine loop with the other "EngineLoop" test classes.
    /// </summary>
    [Collection("EngineLoop")]
    public class DungeonTests : System.IDisposable
    {
        /// <summary>
        /// xUnit disposes the class after every test, so Boot.Stop runs whether the test passed or
        /// threw.
        /// </summary>
        public void Dispose()
        {
            Boot.Stop();
        }

        // The dungeon's exit card (its encounter a Next Dungeon Level task) is dealt on the row's transition slot; out of
        // reach at first, it is pressed once the token is beside it: the level ends, the next is dealt and the token
        // enters it.
        [Fact]
        public void ExitCardDealsTheNextLevel()
        {
            CardTableScene.Build();
            EncounterCard exit = CardTableScene.EncounterCardPrefab("exit", new NextDungeonLevelTask());
            CardTableScene.CreateChallenge(CardTableScene.EncounterCardPrefab("food"), CardTableScene.EncounterCardPrefab("gold"));
            Dungeon dungeon = Challenge.Instance.Dungeon;
            // The exit card link and the transition category on slot 23 must be set before
            // EnterMap, because the map is dealt from them.
            Boot.Set(dungeon, "m_levelExitCardLinks", new List<CardLink> { new CardLink(exit) });
            dungeon.LocalMapLayoutSets.First().Entries[0].Definition.Data.SlotData[23].AllowedCategories |= (int)MapLayoutSlot.Category.Transition;
            EnterMap();
            MapLayout first = Map.Instance.MapLayout;
            // The first encounter is one to the right of the entry and the exit is two to the
            // right, so the exit is out of reach until the token moves.
            MapLayoutSlot next = first.GetSlot(first.Entry.GridPosition + Vector2.right);
            Assert.Same(first.GetSlot(first.Entry.GridPosition + 2 * Vector2.right), first.ExitSlot);
            Assert.Equal("exit", first.ExitSlot.Cards[0].CardData.Id);

            // Press reports false while the exit is not beside the token.
            Assert.False(Press(first.ExitSlot.Selectable));
            EncounterCard food = (EncounterCard)next.Cards[0];
            Assert.True(Press(next.Selectable));
            // The food encounter must finish and the map take focus again before the exit can be
            // pressed.
            Until(() => food.Complete && MapFocused());
            Assert.True(Press(first.ExitSlot.Selectable));
            // Waits for all three: a new layout, the token on its entry, and the map focused.
            Until(() => Map.Instance.MapLayout != first && Map.Instance.PlayerCounter.CurrentSlot == Map.Instance.MapLayout.Entry && MapFocused());
            MapLayout second = Map.Instance.MapLayout;
            Assert.Same(second.Entry, Map.Instance.PlayerCounter.CurrentSlot);
            Assert.True(MapFocused());
            // LevelIndex counts from zero, so 1 is the second of the two levels.
            Assert.Equal(1, dungeon.LevelIndex);
            Assert.Equal(2, dungeon.DungeonLevels.Count);
            // the next level dealt as the first: an encounter beside the entry, the exit beyond
            Assert.Equal(new[] { 1, 1 }, second.Slots.Where(s => s != second.Entry).Select(s => s.Cards.Count));
            Assert.Equal("exit", second.ExitSlot.Cards[0].CardData.Id);
        }

        // A blessing (after each encounter, 5 gold) or a curse (after each encounter, 3 health lost) as a modifier card
        // whose event listener runs a Set Gold or Set Health task.
        static ModifierCard Modifier(string a_id, ModifierCard.ModifierType a_type, string a_task)
        {
            ModifierCard card = CardTableScene.CardPrefab<ModifierCard>(a_id);
            card.Type = a_type;
            // The listener sits on a child object of the card.
            Fentera.SimpleEventListener listener = Boot.ChildObject(card, "listener").AddComponent<Fentera.SimpleEventListener>();
            // the task as the editor saves it, in its JSON
            Boot.Set(listener, "m_actionTaskString", a_task);
            // It is bound to the post-encounter event, so it runs after every encounter.
            listener.AddBinding<Fentera.SimpleEventPostEncounter>();
            Boot.Set(card, "m_eventListeners", new List<Fentera.EventListener> { listener });
            return card;
        }

        // A shrine's encounter makes a blessing and a curse and adds each to the encounter: each is shown (Cancel does not
        // refuse it), the player takes it, it goes to the player's modifiers and takes effect after each encounter, this
        // one's too.
        [Fact]
        public void BlessingAndCurseTakeEffectOnThePlayer()
        {
            CardTableScene.Build();
            ModifierCard blessing = Modifier("blessing_gold", ModifierCard.ModifierType.Blessing, "{\"$type\":\"SetGoldTask\",\"Operation\":\"Add\",\"valueB\":{\"_value\":5}}");
            ModifierCard curse = Modifier("curse_wounds", ModifierCard.ModifierType.Curse, "{\"$type\":\"SetHealthTask\",\"Operation\":\"Subtract\",\"valueB\":{\"_value\":3}}");
            List<NodeCanvas.Framework.ActionTask> tasks = new List<NodeCanvas.Framework.ActionTask>();
            foreach (ModifierCard modifier in new[] { blessing, curse })
            {
                // Each modifier gets a pair of tasks, in order. The first copies the modifier into
                // the board variable "gained", and the second reads "gained" as its agent to add
                // that copy to the encounter.
                tasks.Add(new InstantiateCardTask { overrideAgent = new NodeCanvas.Framework.Task.TaskAgent { _value = new CardLink(modifier) }, m_storeIn = new NodeCanvas.Framework.BBParameter<CardLink> { name = "gained" } });
                tasks.Add(new AddCardToEncounterContainerTask { overrideAgent = new NodeCanvas.Framework.Task.TaskAgent { name = "gained" } });
            }
            EncounterCard[] shrines = { CardTableScene.EncounterCardPrefab("shrine_a", tasks.ToArray()), CardTableScene.EncounterCardPrefab("shrine_b", tasks.ToArray()) };
            // Each shrine's board declares "gained" as an empty link, so the variable exists
            // before the first task stores into it.
            foreach (EncounterCard shrine in shrines) CardTableScene.Board(shrine, ("gained", typeof(CardLink))).SetValue("gained", new CardLink());
            CardTableScene.CreateChallenge(shrines);
            EnterMap();
            // Gold starts at 0 so the 5 asserted can only come from the blessing. Health is kept
            // as the baseline for the curse.
            Player.Instance.Gold.Set(0, null, null);
            var health = Player.Instance.Health.Get();
            MapLayoutSlot next = Map.Instance.MapLayout.GetSlot(Map.Instance.MapLayout.Entry.GridPosition + Vector2.right);

            Assert.True(Press(next.Selectable));
            foreach (string id in new[] { "blessing_gold", "curse_wounds" })
            {
                // The blessing is shown first, then the curse.
                Until(() => UI3D.Instance.CardZoom.Container.Cards.Any(c => c.CardData.Id == id));
                Card shown = UI3D.Instance.CardZoom.Container.Cards[0];
                Frames(1f);
                // it cannot be refused: Cancel leaves it shown
                shown.Selectable.Selection.OnCancel();
                Frames(0.5f);
                Assert.Same(UI3D.Instance.CardZoom.Container, shown.Container);
                Assert.True(Press(shown.Selectable));
                Until(() => shown.Container == DeckManager.Instance.InventoryContainer);
            }
            Until(() => MapFocused());
            Assert.Equal(new[] { "blessing_gold" }, Player.Instance.ModifiersData.BlessingCards.Select(c => c.CardData.Id));
            Assert.Equal(new[] { "curse_wounds" }, Player.Instance.ModifiersData.CurseCards.Select(c => c.CardData.Id));
            // Both modifiers ran once, after this shrine's own encounter: 0 + 5 = 5 gold and 3
            // health lost.
            Assert.Equal(5, Player.Instance.Gold.Get());
            Assert.Equal(health - 3, Player.Instance.Health.Get());
        }
    }
}
