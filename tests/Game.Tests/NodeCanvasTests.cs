/*
 * Builds game tasks either from JSON, whose $type names the task class, or directly in code. Their
 * BBParameters are bound to blackboard variables by name, and the tasks run against a blackboard
 * on a fresh GameObject.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Serialization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game's tasks are read from JSON through its generated converters, then run on a blackboard.
    public class NodeCanvasTests
    {
        private static Blackboard NewBlackboard()
        {
            return new GameObject("board").AddComponent<Blackboard>();
        }

        [Fact]
        public void TaskReadFromJsonRunsOnBlackboard()
        {
            // $type picks the concrete task, and each _name binds a parameter to a blackboard
            // variable.
            var task = JSONSerializer.Deserialize<ActionTask>(
                "{\"$type\":\"IntToFloatTask\",\"m_source\":{\"_name\":\"coins\"},\"m_target\":{\"_name\":\"ratio\"}}");
            Assert.IsType<IntToFloatTask>(task);

            Blackboard board = NewBlackboard();
            board.SetValue("coins", 7);
            Assert.Equal(Status.Success, task.ExecuteAction(Agent.Null, board, null));
            Assert.Equal(7f, board.GetValue<float>("ratio"));
        }

        [Fact]
        public void ActionListStopsAtFirstFailure()
        {
            Blackboard board = NewBlackboard();
            board.SetValue("value", 15);
            board.SetValue("items", new List<int>());
            var clamp = new ClampIntTask { m_value = new BBParameter<int> { name = "value" }, m_min = 0, m_max = 10 };
            var pick = new PickListElement<int> { targetList = new BBParameter<List<int>> { name = "items" }, index = 3 };
            var convert = new IntToFloatTask { m_source = new BBParameter<int> { name = "value" }, m_target = new BBParameter<float> { name = "ratio" } };
            var list = new ActionList { actions = new List<ActionTask> { clamp, pick, convert } };

            bool? outcome = null;
            // The actions run in order. The clamp turns 15 into 10. Picking index 3 from an empty
            // list fails, so the convert never runs, "ratio" is never created, and the callback
            // receives false.
            list.ExecuteAction(Agent.Null, board, null, s => outcome = s);

            Assert.False(outcome);
            Assert.Equal(10, board.GetValue<int>("value"));
            Assert.Null(board.GetVariable("ratio"));
        }
    }
}
