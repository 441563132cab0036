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
        private static ActionTask ReadTask(string a_json)
        {
            return JSONSerializer.Deserialize<ActionTask>(a_json);
        }

        [Fact]
        public void StatModificationTaskScalesRoundsAndClampsTheChange()
        {
            ActionTask task = ReadTask("{\"$type\":\"SetPlayerIntStatModification\",\"m_operation\":\"Multiply\"," +
                "\"m_rounding\":\"Ceiling\",\"m_modifier\":{\"_value\":0.5},\"m_useMax\":{\"_value\":true},\"m_max\":{\"_value\":3}}");
            Blackboard board = new GameObject("board").AddComponent<Blackboard>();

            IntStatModification gain = new GameObject("gold").AddComponent<IntStatModification>();
            gain.Init(9, null);
            Assert.Equal(Status.Success, task.ExecuteAction(Agent.Make(gain), board, null));
            Assert.Equal(3, gain.Diff);

            IntStatModification loss = new GameObject("gold").AddComponent<IntStatModification>();
            loss.Init(-7, null);
            task.ExecuteAction(Agent.Make(loss), board, null);
            Assert.Equal(-3, loss.Diff);
        }
    }
}
