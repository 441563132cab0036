/*
 * A physics die that is thrown with an impulse and watched in FixedUpdate until it sleeps, falls
 * out of vertical bounds or times out; on sleep or timeout it becomes kinematic and reports
 * through OnRest. Its value comes from comparing its side_N attach nodes against a direction, and
 * the same face lookup places the mark pivot on the bottom face. Marking combines a user flag with
 * a lock flag, and each change to either refreshes the mark object and fires OnMarkUpdated. Roller
 * must be set before Roll, because FixedUpdate calls it once the die is non-kinematic.
 */
using UnityEngine;
using Fentera;

public class Die : AnimatedProp
{
    public delegate void DieDelegate(Die a_die);

    //Public Datamembers
    public Die.DieDelegate OnMarkUpdated { get; set; }
    public Die.DieDelegate OnRest { get; set; }

    //Private Datamembers
    [SerializeField]
    private string m_id;

    [SerializeField]
    private GameObject m_onHover;

    [SerializeField]
    private GameObject m_onMark;

    [SerializeField]
    private Transform m_markPivot;

    private Rigidbody m_rigidbody;
    private GoTween m_currentTween;
    /// <summary>
    /// Time.time value before which FixedUpdate skips all checks; Roll sets it one second ahead, so
    /// the throw gets that long before any rest, bounds or timeout check.
    /// </summary>
    private float m_startBuffer;
    private UISelectable m_selectable;
    private bool m_marked;
    private bool m_markLocked;
    private bool m_use;
    
    private Vector3 m_startPos;
    private Quaternion m_startRot;
    /// <summary>
    /// Measured in Game.RealTime and compared with Roller.Timeout, unlike m_startBuffer, which uses
    /// Time.time.
    /// </summary>
    private float m_startThrowTime;

    //Properties
    public string Id { get { return m_id; } }

    public bool IsTweening { get { return m_currentTween != null && m_currentTween.state == GoTweenState.Running; } }

    public UISelectable Selectable { get { return m_selectable; } }

    public bool Use { get { return m_use; } set { m_use = value; } }

    public DiceRoller Roller { get; set; }

    public Vector3 StartPos { get { return m_startPos; } }
    
    public Quaternion StartRot { get { return m_startRot; } }

    public bool MarkLocked
    {
        set
        {
            m_markLocked = value;
            UpdateMarkedSprite(Marked);
            if (OnMarkUpdated != null)
                OnMarkUpdated(this);
        }
    }

    public bool Marked
    {
        get 
        {
            // A locked die reads as marked whatever m_marked holds, so setting Marked to false
            // while locked still leaves the mark shown.
            return m_markLocked || m_marked;
        }
        set
        {
            m_marked = value;
            UpdateMarkedSprite(Marked);
            if (OnMarkUpdated != null)
                OnMarkUpdated(this);
        }
    }

    //Accessors
    public int Value { get { return GetSideValue(Vector3.up); } }

    //Methods  
    protected override void Awake()
    {
        base.Awake();

        m_startPos = transform.localPosition;
        m_startRot = transform.localRotation;

        m_rigidbody = GetComponent<Rigidbody>();
        // Kept kinematic until Roll so the die holds its pose instead of falling under physics.
        m_rigidbody.isKinematic = true;

        // Selectable
        m_selectable = GetComponent<UISelectable>();
        m_selectable.OnHoverEvent += OnHovered;
    }

    void FixedUpdate()
    {
        if (m_startBuffer > Time.time)
            return;
        if (!m_rigidbody.isKinematic)
        {
            // Sleeping and timeout both end the roll and fire OnRest; the out-of-bounds branch
            // only zeroes velocity and hands the die to Roller, leaving it non-kinematic without
            // firing OnRest.
            if (m_rigidbody.IsSleeping())
            {
                m_rigidbody.isKinematic = true;
                if (OnRest != null)
                    OnRest(this);
            }
            else if (Roller.YOutOfBounds(transform.position.y))
            {
                m_rigidbody.velocity = Vector3.zero;
                Roller.ResetOutOfBoundsDie(this);
            }
            else if (Game.RealTime - m_startThrowTime > Roller.Timeout)
            {
                m_rigidbody.isKinematic = true;
                if (OnRest != null)
                    OnRest(this);
            }
        }
    }

    void OnCollisionEnter(Collision a_collision)
    {
        if (a_collision.gameObject.GetComponent<Die>())
        {
            TriggerEffect("diceCollision");
        }
        else if (a_collision.gameObject.GetComponent<CardTemplate>())
        {
            TriggerEffect("diceCardCollision");
        }
        else if (a_collision.gameObject.tag == "DealerTable")
        {
            TriggerEffect("collision");
        }
        else
        {
            TriggerEffect("collisionMisc");
        }
    }

    public void Roll(Vector3 a_direction, float a_force, Vector3 a_torque)
    {
        m_startThrowTime = Game.RealTime;
        m_startBuffer = Time.time + 1.0f;
        m_rigidbody.isKinematic = false;
        m_rigidbody.AddForce(a_direction * a_force, ForceMode.Impulse);
        m_rigidbody.AddTorque(a_torque, ForceMode.Impulse);
    }

    public void TweenTo(Vector3 a_localPos, Quaternion a_localRot, float a_duration = 0.5f)
    {
        // The old tween is destroyed first so two tweens never drive the same transform at once.
        if (m_currentTween != null)
            m_currentTween.destroy();
        m_currentTween = Go.to(transform, a_duration, new GoTweenConfig().localPosition(a_localPos).localRotation(a_localRot.eulerAngles).setEaseType(GoEaseType.QuartOut));
    }

    private void OnHovered(UISelectable a_selectable, bool a_hover)
    {
        UpdateMarkPivot();

        m_onHover.SetActive(a_hover);
        if (!a_hover)
        {
            TriggerEffect("hover_stop");
        }
        else
        {
            TriggerEffect("hover_start");
        }
    }

    public void ToggleMark()
    {
        Marked = !Marked;

        // Tests the raw m_marked flag, not Marked, so while locked the effect follows the user's
        // toggle even though the die stays shown as marked.
        if (!m_marked)
        {
            TriggerEffect("marked_stop");
        }
        else
        {
            TriggerEffect("marked_start");
        }
    }

    public int GetSideValue(Vector3 a_direction)
    {
        // Get the face closest to direction
        int bestSide = 1;
        int curSide = 1;
        // Sides are probed as side_1, side_2 and so on until FindAttachNode returns the model
        // transform itself, which the loop treats as not found; with six nodes it stops at side_7.
        // With no side nodes it returns 1.
        Transform tSide = Model.FindAttachNode("side_" + curSide);
        while (tSide != Model.transform)
        {
            // The face whose negated forward axis has the smallest QuickAngle to the direction
            // wins; Value passes up, UpdateMarkPivot passes down.
            float a = MathUtils.QuickAngle(a_direction, -tSide.forward);
            Transform bSide = Model.FindAttachNode("side_" + bestSide);
            float b = MathUtils.QuickAngle(a_direction, -bSide.forward);
            if (a < b)
            {
                bestSide = curSide;
            }
            curSide++;
            tSide = Model.FindAttachNode("side_" + curSide);
        }

        return bestSide;
    }

    public void AdjustDiceRotation()
    {
        Vector3 a_direction = Vector3.up;

        // Check nearest side
        int curSide = 1;
        float bestSideAngle = float.MaxValue;
        Transform tSide = Model.FindAttachNode("side_" + curSide);
        while (tSide != Model.transform)
        {
            float a = MathUtils.QuickAngle(a_direction, -tSide.forward);
            if (a < bestSideAngle)
            {
                bestSideAngle = a;
            }
            curSide++;
            tSide = Model.FindAttachNode("side_" + curSide);
        }

        // Snap to the nearest 90 degrees if no side faces up closely enough
        if(bestSideAngle > 5.0f)
        {
            Debug.Log("Die->AdjustDiceRotation() - bestAngle > 5f. Adjusting.");
            transform.localRotation = Quaternion.Euler(RoundToNearest90Degree(transform.localRotation.eulerAngles));
        }
    }

    private Vector3 RoundToNearest90Degree(Vector3 eulerAngles)
    {
        for (int i = 0; i < 3; i++)
            eulerAngles[i] = Mathf.Round(eulerAngles[i] / 90) * 90;

        return eulerAngles;
    }

    public void Reset()
    {
        // Each setter refreshes the mark and fires OnMarkUpdated, so Reset raises the callback
        // twice.
        MarkLocked = false;
        Marked = false;
    }

    private void UpdateMarkedSprite(bool a_marked)
    {
        if (a_marked)
            UpdateMarkPivot();
        m_onMark.SetActive(a_marked);
    }

    private void UpdateMarkPivot()
    {
        // Uses the face pointing down, the one opposite the value face, to place the mark pivot.
        Transform markedOn = Model.FindAttachNode("side_" + GetSideValue(-Vector3.up));
        m_markPivot.transform.position = markedOn.position;
        m_markPivot.transform.rotation = markedOn.rotation;
    }
}
