/*
 * SetTaskOperation applies one OperationMethod and gives its symbol for labels. The int and float
 * templates chain two such steps over blackboard operands, build the node label from them, and end
 * the action as a success through OnSetComplete. The modifiable templates add a choice of base,
 * offset or multiplier. The float one applies that choice to a ModifiableFloat through ExecuteOn.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using UnityEngine;

// The templates of the tasks that set a value (a stat, a modifier): the new value is
// (value Operation valueB) SecondOperation valueC. The defaults leave the second step out (+ 0, or * 1).
public static class SetTaskOperation
{
    public static int Operate(int a_value, int a_operand, OperationMethod a_operation)
    {
        switch (a_operation)
        {
            // Set ignores the current value and returns the operand alone.
            case OperationMethod.Set: return a_operand;
            case OperationMethod.Add: return a_value + a_operand;
            case OperationMethod.Subtract: return a_value - a_operand;
            case OperationMethod.Multiply: return a_value * a_operand;
            // Integer division truncates toward zero (7 / 2 gives 3, -7 / 2 gives -3), and a zero
            // operand throws DivideByZeroException.
            case OperationMethod.Divide: return a_value / a_operand;
        }
        // Any OperationMethod not listed above leaves the value unchanged.
        return a_value;
    }

    public static float Operate(float a_value, float a_operand, OperationMethod a_operation)
    {
        switch (a_operation)
        {
            case OperationMethod.Set: return a_operand;
            case OperationMethod.Add: return a_value + a_operand;
            case OperationMethod.Subtract: return a_value - a_operand;
            case OperationMethod.Multiply: return a_value * a_operand;
            // Float division by zero does not throw; it yields infinity or NaN.
            case OperationMethod.Divide: return a_value / a_operand;
        }
        return a_value;
    }

    public static string GetString(OperationMethod a_operation)
    {
        switch (a_operation)
        {
            case OperationMethod.Set: return " = ";
            case OperationMethod.Add: return " += ";
            case OperationMethod.Subtract: return " -= ";
            case OperationMethod.Multiply: return " *= ";
            case OperationMethod.Divide: return " /= ";
        }
        // Unlisted operations show as " ? " in the label.
        return " ? ";
    }
}

public abstract class SetIntTaskTemplate : ActionTask
{
    [SerializeField, HideInInspector]
    public OperationMethod Operation = OperationMethod.Add;

    [SerializeField, HideInInspector]
    public BBParameter<int> valueB = new BBParameter<int>();

    [SerializeField, HideInInspector]
    public OperationMethod SecondOperation = OperationMethod.Add;

    [SerializeField, HideInInspector]
    public BBParameter<int> valueC = new BBParameter<int>(0);

    public virtual string ValueAString
    {
        get { return agentInfo; }
    }

    protected override string info
    {
        // For example, "Poison Damage Percent Base += 5 += 0" when the second step keeps its
        // defaults.
        get { return ValueAString + SetTaskOperation.GetString(Operation) + valueB + SetTaskOperation.GetString(SecondOperation) + valueC; }
    }

    public int Operate(int a_value)
    {
        // The first step's result feeds the second: value 10, Multiply by 3, then Subtract 4 gives
        // (10 * 3) - 4 = 26.
        return SetTaskOperation.Operate(SetTaskOperation.Operate(a_value, valueB.value, Operation), valueC.value, SecondOperation);
    }

    protected void OnSetComplete()
    {
        // Always reports success; no path through these templates ends the action as a failure.
        EndAction(true);
    }
}

public abstract class SetFloatTaskTemplate : ActionTask
{
    [SerializeField, HideInInspector]
    public OperationMethod Operation = OperationMethod.Add;

    [SerializeField, HideInInspector]
    public BBParameter<float> valueB = new BBParameter<float>();

    [SerializeField, HideInInspector]
    public OperationMethod SecondOperation = OperationMethod.Add;

    [SerializeField, HideInInspector]
    public BBParameter<float> valueC = new BBParameter<float>(0f);

    public virtual string ValueAString
    {
        get { return agentInfo; }
    }

    protected override string info
    {
        get { return ValueAString + SetTaskOperation.GetString(Operation) + valueB + SetTaskOperation.GetString(SecondOperation) + valueC; }
    }

    public float Operate(float a_value)
    {
        // Same chaining as the int version: 2.5, Add 0.5, then Multiply 2 gives 6.
        return SetTaskOperation.Operate(SetTaskOperation.Operate(a_value, valueB.value, Operation), valueC.value, SecondOperation);
    }

    protected void OnSetComplete()
    {
        EndAction(true);
    }
}

// Sets one part of a modifiable value: its base, its offset or its multiplier.
public abstract class SetModifiableIntTaskTemplate : SetIntTaskTemplate
{
    public enum ModifiableType
    {
        Base,
        Offset,
        Multiplier
    }

    [SerializeField, HideInInspector]
    public ModifiableType Modifiable;
}

public abstract class SetModifiableFloatTaskTemplate : SetFloatTaskTemplate
{
    public enum ModifiableType
    {
        Base,
        Offset,
        Multiplier
    }

    [SerializeField, HideInInspector]
    public ModifiableType Modifiable;

    // Sets the part of a_value that Modifiable names.
    protected void ExecuteOn(ModifiableFloat a_value)
    {
        // Modifiable defaults to Base, its first member, so a task never given a part changes the
        // base.
        switch (Modifiable)
        {
            case ModifiableType.Base:
                // Each branch reads and writes one part only; the other two keep their values.
                a_value.BaseValue = Operate(a_value.BaseValue);
                break;
            case ModifiableType.Offset:
                a_value.Offset = Operate(a_value.Offset);
                break;
            case ModifiableType.Multiplier:
                a_value.Multiplier = Operate(a_value.Multiplier);
                break;
        }
    }
}
