// Stand-in for NodeCanvas's stock blackboard tasks (NodeCanvas.Tasks.Actions and NodeCanvas.Tasks.Conditions)
// that the game's graphs and converters name: each sets, computes, picks, adds, removes or checks blackboard
// values as its name says, then ends with success (or fails when its input is missing).
using System.Collections;
using System.Collections.Generic;
using NodeCanvas.Framework;
using NodeCanvas.Framework.Internal;
using ParadoxNotion;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    internal static class Operations
    {
        public static float Operate(float a_a, float a_b, OperationMethod a_method)
        {
            switch (a_method)
            {
                case OperationMethod.Add: return a_a + a_b;
                case OperationMethod.Subtract: return a_a - a_b;
                case OperationMethod.Multiply: return a_a * a_b;
                case OperationMethod.Divide: return a_a / a_b;
                default: return a_b;
            }
        }

        public static int Operate(int a_a, int a_b, OperationMethod a_method)
        {
            switch (a_method)
            {
                case OperationMethod.Add: return a_a + a_b;
                case OperationMethod.Subtract: return a_a - a_b;
                case OperationMethod.Multiply: return a_a * a_b;
                case OperationMethod.Divide: return a_a / a_b;
                default: return a_b;
            }
        }

        public static string Sign(OperationMethod a_method)
        {
            switch (a_method)
            {
                case OperationMethod.Add: return " += ";
                case OperationMethod.Subtract: return " -= ";
                case OperationMethod.Multiply: return " *= ";
                case OperationMethod.Divide: return " /= ";
                default: return " = ";
            }
        }
    }

    public class SetVariable<T> : ActionTask
    {
        public BBParameter<T> valueA = new BBParameter<T>();
        public BBParameter<T> valueB = new BBParameter<T>();

        protected override string info { get { return valueA + " = " + valueB; } }

        protected override void OnExecute()
        {
            valueA.value = valueB.value;
            EndAction();
        }
    }

    // valueA = valueA (Operation) valueB, then (SecondOperation) valueC when a second operation is chosen.
    public class SetInt : ActionTask
    {
        public BBParameter<int> valueA = new BBParameter<int>();
        public OperationMethod Operation;
        public BBParameter<int> valueB = new BBParameter<int>();
        public OperationMethod SecondOperation;
        public BBParameter<int> valueC = new BBParameter<int>();

        protected override string info { get { return valueA + Operations.Sign(Operation) + valueB; } }

        protected override void OnExecute()
        {
            int value = Operations.Operate(valueA.value, valueB.value, Operation);
            if (SecondOperation != OperationMethod.Set) value = Operations.Operate(value, valueC.value, SecondOperation);
            valueA.value = value;
            EndAction();
        }
    }

    public class SetFloat : ActionTask
    {
        public BBParameter<float> valueA = new BBParameter<float>();
        public OperationMethod Operation;
        public BBParameter<float> valueB = new BBParameter<float>();
        public OperationMethod SecondOperation;
        public BBParameter<float> valueC = new BBParameter<float>();

        protected override string info { get { return valueA + Operations.Sign(Operation) + valueB; } }

        protected override void OnExecute()
        {
            float value = Operations.Operate(valueA.value, valueB.value, Operation);
            if (SecondOperation != OperationMethod.Set) value = Operations.Operate(value, valueC.value, SecondOperation);
            valueA.value = value;
            EndAction();
        }
    }

    public class SetBoolean : ActionTask
    {
        public enum BoolSetModes { False, True, Toggle }

        public BBParameter<bool> boolVariable = new BBParameter<bool>();
        public BoolSetModes setTo = BoolSetModes.True;

        protected override string info { get { return setTo == BoolSetModes.Toggle ? "Toggle " + boolVariable : boolVariable + " = " + setTo; } }

        protected override void OnExecute()
        {
            boolVariable.value = setTo == BoolSetModes.Toggle ? !boolVariable.value : setTo == BoolSetModes.True;
            EndAction();
        }
    }

    public class SetEnum : ActionTask
    {
        public BBObjectParameter valueA = new BBObjectParameter();
        public BBObjectParameter valueB = new BBObjectParameter();

        protected override string info { get { return valueA + " = " + valueB; } }

        protected override void OnExecute()
        {
            valueA.value = valueB.value;
            EndAction();
        }
    }

    public class SetVector2 : ActionTask
    {
        public BBParameter<Vector2> valueA = new BBParameter<Vector2>();
        public OperationMethod operation;
        public BBParameter<Vector2> valueB = new BBParameter<Vector2>();

        protected override string info { get { return valueA + Operations.Sign(operation) + valueB; } }

        protected override void OnExecute()
        {
            Vector2 a = valueA.value;
            Vector2 b = valueB.value;
            a.x = Operations.Operate(a.x, b.x, operation);
            a.y = Operations.Operate(a.y, b.y, operation);
            valueA.value = a;
            EndAction();
        }
    }

    public class ComposeVector2 : ActionTask
    {
        public BBParameter<float> x = new BBParameter<float>();
        public BBParameter<float> y = new BBParameter<float>();
        public BBParameter<Vector2> saveAs = new BBParameter<Vector2>();

        protected override void OnExecute()
        {
            Vector2 vector = default(Vector2);
            vector.x = x.value;
            vector.y = y.value;
            saveAs.value = vector;
            EndAction();
        }
    }

    public class DecomposeVector2 : ActionTask
    {
        public BBParameter<Vector2> targetVector = new BBParameter<Vector2>();
        public BBParameter<float> x = new BBParameter<float>();
        public BBParameter<float> y = new BBParameter<float>();

        protected override void OnExecute()
        {
            x.value = targetVector.value.x;
            y.value = targetVector.value.y;
            EndAction();
        }
    }

    // Sets a variable of the blackboard that the agent carries.
    public class SetOtherBlackboardVariable : ActionTask
    {
        public BBParameter<string> targetVariableName = new BBParameter<string>();
        public BBParameter newValue;

        protected override void OnExecute()
        {
            IBlackboard other = agent.GetComponent<IBlackboard>();
            if (other == null || newValue == null || string.IsNullOrEmpty(targetVariableName.value))
            {
                EndAction(false);
                return;
            }
            other.SetValue(targetVariableName.value, newValue.value);
            EndAction();
        }
    }

    public class ShuffleList : ActionTask
    {
        public BBParameter<IList> targetList = new BBParameter<IList>();

        protected override void OnExecute()
        {
            IList list = targetList.value;
            if (list == null)
            {
                EndAction(false);
                return;
            }
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                object swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }
            EndAction();
        }
    }

    public class ClearList : ActionTask
    {
        public BBParameter<IList> targetList = new BBParameter<IList>();

        protected override void OnExecute()
        {
            if (targetList.value == null)
            {
                EndAction(false);
                return;
            }
            targetList.value.Clear();
            EndAction();
        }
    }

    public class GetListCount : ActionTask
    {
        public BBParameter<IList> targetList = new BBParameter<IList>();
        public BBParameter<int> saveAs = new BBParameter<int>();

        protected override void OnExecute()
        {
            if (targetList.value == null)
            {
                EndAction(false);
                return;
            }
            saveAs.value = targetList.value.Count;
            EndAction();
        }
    }

    public class ReverseList<T> : ActionTask
    {
        public BBParameter<List<T>> targetList = new BBParameter<List<T>>();

        protected override void OnExecute()
        {
            if (targetList.value == null)
            {
                EndAction(false);
                return;
            }
            targetList.value.Reverse();
            EndAction();
        }
    }

    // Fails when the index is outside the list.
    public class PickListElement<T> : ActionTask
    {
        public BBParameter<List<T>> targetList = new BBParameter<List<T>>();
        public BBParameter<int> index = new BBParameter<int>();
        public BBParameter<T> saveAs = new BBParameter<T>();

        protected override string info { get { return saveAs + " = " + targetList + "[" + index + "]"; } }

        protected override void OnExecute()
        {
            List<T> list = targetList.value;
            if (list == null || index.value < 0 || index.value >= list.Count)
            {
                EndAction(false);
                return;
            }
            saveAs.value = list[index.value];
            EndAction();
        }
    }

    // Fails on an empty list.
    public class PickRandomListElement<T> : ActionTask
    {
        public BBParameter<List<T>> targetList = new BBParameter<List<T>>();
        public BBParameter<T> saveAs = new BBParameter<T>();

        protected override string info { get { return saveAs + " = Random From " + targetList; } }

        protected override void OnExecute()
        {
            List<T> list = targetList.value;
            if (list == null || list.Count == 0)
            {
                EndAction(false);
                return;
            }
            saveAs.value = list[UnityEngine.Random.Range(0, list.Count)];
            EndAction();
        }
    }

    public class SetListElement<T> : ActionTask
    {
        public BBParameter<List<T>> targetList = new BBParameter<List<T>>();
        public BBParameter<int> index = new BBParameter<int>();
        public BBParameter<T> targetValue = new BBParameter<T>();

        protected override void OnExecute()
        {
            List<T> list = targetList.value;
            if (list == null || index.value < 0 || index.value >= list.Count)
            {
                EndAction(false);
                return;
            }
            list[index.value] = targetValue.value;
            EndAction();
        }
    }

    public class AddElementToList<T> : ActionTask
    {
        public BBParameter<List<T>> targetList = new BBParameter<List<T>>();
        public BBParameter<T> targetElement = new BBParameter<T>();

        protected override string info { get { return "Add " + targetElement + " In " + targetList; } }

        protected override void OnExecute()
        {
            if (targetList.value == null)
            {
                EndAction(false);
                return;
            }
            targetList.value.Add(targetElement.value);
            EndAction();
        }
    }

    // Adds the source list's elements to the target list; in advanced mode only those that pass the condition
    // (checked with the element as agent), at most m_quantity of them, taken out of the source if asked.
    public class AddListToList<T> : ActionTask
    {
        public BBParameter<List<T>> sourceList = new BBParameter<List<T>>();
        public BBParameter<List<T>> targetList = new BBParameter<List<T>>();
        public bool m_advanced;
        public ConditionTask condition;
        public BBParameter<int> m_quantity = new BBParameter<int>();
        public bool m_removeFromSource;

        protected override string info { get { return "Add " + sourceList + " In " + targetList; } }

        protected override void OnExecute()
        {
            List<T> source = sourceList.value;
            List<T> target = targetList.value;
            if (source == null || target == null)
            {
                EndAction(false);
                return;
            }
            if (!m_advanced)
            {
                target.AddRange(source);
                EndAction();
                return;
            }
            var moved = new List<T>();
            foreach (T element in source)
            {
                if (m_quantity.value > 0 && moved.Count >= m_quantity.value) break;
                if (condition != null && !condition.CheckCondition(Agent.Make(element), blackboard, nestedBlackboards)) continue;
                moved.Add(element);
            }
            target.AddRange(moved);
            if (m_removeFromSource)
            {
                foreach (T element in moved) source.Remove(element);
            }
            EndAction();
        }
    }

    public class RemoveElementFromList<T> : ActionTask
    {
        public BBParameter<List<T>> targetList = new BBParameter<List<T>>();
        public BBParameter<T> targetElement = new BBParameter<T>();

        protected override string info { get { return "Remove " + targetElement + " From " + targetList; } }

        protected override void OnExecute()
        {
            if (targetList.value == null)
            {
                EndAction(false);
                return;
            }
            targetList.value.Remove(targetElement.value);
            EndAction();
        }
    }

    public class RemoveElementIndexFromList<T> : ActionTask
    {
        public BBParameter<List<T>> targetList = new BBParameter<List<T>>();
        public BBParameter<int> targetIndex = new BBParameter<int>();

        protected override void OnExecute()
        {
            List<T> list = targetList.value;
            if (list == null || targetIndex.value < 0 || targetIndex.value >= list.Count)
            {
                EndAction(false);
                return;
            }
            list.RemoveAt(targetIndex.value);
            EndAction();
        }
    }
}

namespace NodeCanvas.Tasks.Conditions
{
    public class CheckVariable<T> : ConditionTask
    {
        public BBParameter<T> valueA = new BBParameter<T>();
        public BBParameter<T> valueB = new BBParameter<T>();

        protected override string info { get { return valueA + " == " + valueB; } }

        protected override bool OnCheck() { return Equals(valueA.value, valueB.value); }
    }

    public class CheckBoolean : ConditionTask
    {
        public BBParameter<bool> valueA = new BBParameter<bool>();
        public BBParameter<bool> valueB = new BBParameter<bool>();

        protected override bool OnCheck() { return valueA.value == valueB.value; }
    }

    public class CheckString : ConditionTask
    {
        public BBParameter<string> valueA = new BBParameter<string>();
        public BBParameter<string> valueB = new BBParameter<string>();

        protected override bool OnCheck() { return valueA.value == valueB.value; }
    }

    public class CheckInt : ConditionTask
    {
        public BBParameter<int> valueA = new BBParameter<int>();
        public CompareMethod checkType;
        public BBParameter<int> valueB = new BBParameter<int>();

        protected override string info { get { return valueA + OperationTools.GetCompareString(checkType) + valueB; } }

        protected override bool OnCheck() { return OperationTools.Compare(valueA.value, valueB.value, checkType); }
    }

    // (valueA mod valueB) compared with valueC.
    public class CheckIntMod : ConditionTask
    {
        public BBParameter<int> valueA = new BBParameter<int>();
        public BBParameter<int> valueB = new BBParameter<int>();
        public CompareMethod checkType;
        public BBParameter<int> valueC = new BBParameter<int>();

        protected override bool OnCheck()
        {
            return valueB.value != 0 && OperationTools.Compare(valueA.value % valueB.value, valueC.value, checkType);
        }
    }

    // Values within differenceThreshold of each other count as equal.
    public class CheckFloat : ConditionTask
    {
        public BBParameter<float> valueA = new BBParameter<float>();
        public CompareMethod checkType;
        public BBParameter<float> valueB = new BBParameter<float>();
        public float differenceThreshold = 0.1f;

        protected override bool OnCheck() { return Compare(valueA.value, valueB.value, checkType, differenceThreshold); }

        internal static bool Compare(float a_a, float a_b, CompareMethod a_method, float a_threshold)
        {
            bool equal = System.Math.Abs(a_a - a_b) <= a_threshold;
            switch (a_method)
            {
                case CompareMethod.EqualTo: return equal;
                case CompareMethod.GreaterThanOrEqualTo: return equal || a_a > a_b;
                case CompareMethod.LessThanOrEqualTo: return equal || a_a < a_b;
                default: return !equal && OperationTools.Compare(a_a, a_b, a_method);
            }
        }
    }

    // Compares the chosen components.
    public class CheckVector2 : ConditionTask
    {
        public BBParameter<Vector2> valueA = new BBParameter<Vector2>();
        public CompareMethod checkType;
        public BBParameter<Vector2> valueB = new BBParameter<Vector2>();
        public float differenceThreshold = 0.1f;
        public bool compareX = true;
        public bool compareY = true;

        protected override bool OnCheck()
        {
            Vector2 a = valueA.value;
            Vector2 b = valueB.value;
            return (!compareX || CheckFloat.Compare(a.x, b.x, checkType, differenceThreshold))
                && (!compareY || CheckFloat.Compare(a.y, b.y, checkType, differenceThreshold));
        }
    }

    public class StringContains : ConditionTask
    {
        public BBParameter<string> targetString = new BBParameter<string>();
        public BBParameter<string> checkString = new BBParameter<string>();

        protected override bool OnCheck()
        {
            return targetString.value != null && checkString.value != null && targetString.value.Contains(checkString.value);
        }
    }

    public class ListIsEmpty : ConditionTask
    {
        public BBParameter<IList> targetList = new BBParameter<IList>();

        protected override bool OnCheck() { return targetList.value == null || targetList.value.Count == 0; }
    }

    public class ListContainsElement<T> : ConditionTask
    {
        public BBParameter<List<T>> targetList = new BBParameter<List<T>>();
        public BBParameter<T> checkElement = new BBParameter<T>();

        protected override string info { get { return targetList + " contains " + checkElement; } }

        protected override bool OnCheck() { return targetList.value != null && targetList.value.Contains(checkElement.value); }
    }
}
