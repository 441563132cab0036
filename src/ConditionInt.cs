/*
 * Abstract base for integer comparisons. Subclasses supply two values to CheckInt, which evaluates
 * them as valueA, then the serialized operator, then valueB.
 */
using UnityEngine;

public abstract class ConditionInt : Condition
{
    public enum OperationType
    {
        LessThan,
        LessThanEqualTo,
        EqualTo,
        GreaterThanEqualTo,
        GreaterThan
    }
    
    [SerializeField] private OperationType m_operation;

    /// <summary>
    /// Argument order matters: LessThan gives true for (3, 5) and false for (5, 3). An unrecognised
    /// operation returns false rather than throwing.
    /// </summary>
    protected bool CheckInt(int a_valueA, int a_valueB)
    {
        switch (m_operation)
        {
            case OperationType.LessThan:
                return a_valueA < a_valueB;
            case OperationType.LessThanEqualTo:
                return a_valueA <= a_valueB;
            case OperationType.EqualTo:
                return a_valueA == a_valueB;
            case OperationType.GreaterThanEqualTo:
                return a_valueA >= a_valueB;
            case OperationType.GreaterThan:
                return a_valueA > a_valueB;
            default:
                return false;
        }
    }
}
