/*
 * Compares one scalar derived from an input axis against a threshold. It only does so while the
 * active game state is level play with input unblocked and the context resolves to a
 * PlayerController; otherwise it returns false. The axis itself is read from the global
 * InputManager, so the resolved player only gates the check and is not the source of the value.
 */
using UnityEngine;

public class ConditionInputAxis : Condition
{
    public enum AxisType
    {
        X,
        Y,
        Length,
        SquareLength
    }
    
    public enum AxisCheckType
    {
        GreaterThan,
        LessThan,
        Equal
    }
    
    [SerializeField] private BehaviourUtils.Context m_context;
    [SerializeField] private InputAxis m_axis;
    [SerializeField] private AxisType m_axisType;
    [SerializeField] private AxisCheckType m_axisCheckType;
    [SerializeField] private float m_axisValue;

    public override bool Check()
    {
        GameState_Level_Play GameState = Game.Instance.ActiveGameState as GameState_Level_Play;

        if (ReferenceEquals(GameState, null) || GameState.BlockInput)
        {
            return false;
        }

        PlayerController player = BehaviourUtils.GetContextController(this, m_context) as PlayerController;
        
        if (ReferenceEquals(player, null))
        {
            return false;
        }
        
        Vector2 axis = Fentera.InputManager.Instance.GetAxis(m_axis);
        float dotValue;

        // X and Y take one component, Length takes the magnitude and SquareLength takes the
        // squared magnitude. For example, the axis (0.3, 0.4) gives Length 0.5 but SquareLength
        // 0.25, so a SquareLength threshold must be given squared.
        switch (m_axisType)
        {
            case AxisType.X:
                dotValue = axis.x;
                break;
            case AxisType.Y:
                dotValue = axis.y;
                break;
            case AxisType.Length:
                dotValue = axis.magnitude;
                break;
            case AxisType.SquareLength:
                dotValue = axis.sqrMagnitude;
                break;
            default:
                throw new System.NotSupportedException();
        }

        switch (m_axisCheckType)
        {
            case AxisCheckType.GreaterThan:
                return dotValue > m_axisValue;
            case AxisCheckType.LessThan:
                return dotValue < m_axisValue;
            case AxisCheckType.Equal:
                // This is an exact float comparison: 0.5 against 0.50001 fails.
                return dotValue == m_axisValue;
            default:
                throw new System.NotSupportedException();
        }
    }
}
