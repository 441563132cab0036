using NodeCanvas.Framework;
using ParadoxNotion.Serialization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // A stat event's graph reshapes the stat change it is handed: the task is read from the graph's JSON through the
    // game's converter and runs on the change (the stat modification) as its agent.
    public class CardsTests
    {
        /// <summary>
        /// The task comes back as an ActionTask whose concrete type is the one named by "$type" in
        /// the JSON.
        /// </summary>
        private static ActionTask ReadTask(string a_json)
        {
            return JSONSerializer.Deserialize<ActionTask>(a_json);
        }

        [Fact]
        public void StatModificationTaskScalesRoundsAndClampsTheChange()
        {
            // 9 gains 4.5 at 0.5, which Ceiling rounds to 5 and the max cuts to 3. A loss of 7
            // gives -3.5, and Ceiling rounds that to -3.
            ActionTask task = ReadTask("{\"$type\":\"SetPlayerIntStatModification\",\"m_operation\":\"Multiply\"," +
                "\"m_rounding\":\"Ceiling\",\"m_modifier\":{\"_value\":0.5},\"m_useMax\":{\"_value\":true},\"m_max\":{\"_value\":3}}");
            Blackboard board = new GameObject("board").AddComponent<Blackboard>();

            IntStatModification gain = new GameObject("gold").AddComponent<IntStatModification>();
            gain.Init(9, null);
            // The change is the task's agent, so the task rewrites the Diff of that same
            // IntStatModification.
            Assert.Equal(Status.Success, task.ExecuteAction(Agent.Make(gain), board, null));
            Assert.Equal(3, gain.Diff);

            IntStatModification loss = new GameObject("gold").AddComponent<IntStatModification>();
            loss.Init(-7, null);
            task.ExecuteAction(Agent.Make(loss), board, null);
            Assert.Equal(-3, loss.Diff);
        }

        // A card's Set Gold task, its amount bound to a blackboard variable, changes the player's gold through the
        // gold stat, which fires its change event with the difference (gold never falls below 0), and ends.
        [Fact]
        public void SetGoldTaskChangesThePlayersGoldAndFiresItsEvent()
        {
            // valueB is bound by name to the "price" variable on the blackboard, so the amount
            // comes from there.
            ActionTask task = ReadTask("{\"$type\":\"SetGoldTask\",\"Operation\":\"Subtract\",\"valueB\":{\"_name\":\"price\"}}");
            Blackboard board = new GameObject("board").AddComponent<Blackboard>();
            board.AddVariable("price", typeof(int)).value = 15;

            GameObject playerObject = new GameObject("player");
            Player player = playerObject.AddComponent<Player>();
            PlayerGoldStat gold = playerObject.AddComponent<PlayerGoldStat>();
            // This points the player's private m_gold at the stat made here, so
            // Player.Instance.Gold reads the same stat that fires OnUpdated.
            Host.Boot.Set(player, "m_gold", gold);
            gold.Init(10);
            int changed = 0;
            gold.OnUpdated += (a_mod, a_diff) => changed += a_diff;

            // 10 minus 15 would be -5, but gold stops at 0, so the difference reported is -10, not
            // -15. The task needs no agent.
            Assert.Equal(Status.Success, task.ExecuteAction(Agent.Null, board, null));
            Assert.Equal(0, Player.Instance.Gold.Get());
            Assert.Equal(-10, changed);
            Object.Destroy(playerObject);
        }
    }
}
