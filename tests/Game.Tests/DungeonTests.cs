extern alias GameLib;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.CardTableTests;

namespace Game.Tests
{
    [Collection("EngineLoop")]
    public class DungeonTests : System.IDisposable
    {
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
            Boot.Set(dungeon, "m_levelExitCardLinks", new List<CardLink> { new CardLink(exit) });
            dungeon.LocalMapLayoutSets.First().Entries[0].Definition.Data.SlotData[23].AllowedCategories |= (int)MapLayoutSlot.Category.Transition;
            EnterMap();
            MapLayout first = Map.Instance.MapLayout;
            MapLayoutSlot next = first.GetSlot(first.Entry.GridPosition + Vector2.right);
            Assert.Same(first.GetSlot(first.Entry.GridPosition + 2 * Vector2.right), first.ExitSlot);
            Assert.Equal("exit", first.ExitSlot.Cards[0].CardData.Id);

            Assert.False(Press(first.ExitSlot.Selectable));
            EncounterCard food = (EncounterCard)next.Cards[0];
            Assert.True(Press(next.Selectable));
            Until(() => food.Complete && MapFocused());
            Assert.True(Press(first.ExitSlot.Selectable));
            Until(() => Map.Instance.MapLayout != first && Map.Instance.PlayerCounter.CurrentSlot == Map.Instance.MapLayout.Entry && MapFocused());
            MapLayout second = Map.Instance.MapLayout;
            Assert.Same(second.Entry, Map.Instance.PlayerCounter.CurrentSlot);
            Assert.True(MapFocused());
            Assert.Equal(1, dungeon.LevelIndex);
            Assert.Equal(2, dungeon.DungeonLevels.Count);
            // the next level dealt as the first: an encounter beside the entry, the exit beyond
            Assert.Equal(new[] { 1, 1 }, second.Slots.Where(s => s != second.Entry).Select(s => s.Cards.Count));
            Assert.Equal("exit", second.ExitSlot.Cards[0].CardData.Id);
        }
    }
}
