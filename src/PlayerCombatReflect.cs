/*
 * Holds the settings for a reflect move. Start finds the owning PlayerController up the parent
 * chain, and Use records the use time and passes this component to the controller's Combat object,
 * which reads the angle, animation and turn frames.
 */
using UnityEngine;

public class PlayerCombatReflect : MonoBehaviour {

    [SerializeField]
    private CombatSource m_combatSource;
    [SerializeField]
    private Vector2 m_angle;
    [SerializeField]
    private string m_animation;
    [SerializeField]
    private int m_turnStartFrame;
    [SerializeField]
    private int m_turnFrames = 3;

	private PlayerController m_controller;
	private float m_lastTime;

    public CombatSource CombatSource     { get { return m_combatSource; } }
    public Vector2 Angle          { get { return m_angle; } }
    public string Animation       { get { return m_animation; } }
    public int TurnStartFrame     { get { return m_turnStartFrame; } }
    public int TurnFrames         { get { return m_turnFrames; } }
    public float LastTime         { get { return m_lastTime; } }

    private void Start()
    {
        m_controller = ObjectUtils.GetParent<PlayerController>(transform.parent);
    }

    public void Use()
    {
        // The time is stored before notifying, so code reached from OnReflectUsed already sees
        // this use in LastTime.
        m_lastTime = Time.time;
        m_controller.Combat.OnReflectUsed(this);
    }

}
