/*
 * Drives a set of physics dice through one roll. Active dice are taken from a pool and gathered
 * into a randomised cluster under a movable container. The cluster is then pulled back like a
 * catapult with a controller stick or the mouse, and the dice are thrown one after another toward
 * a target. Every state change goes through SetState, which notifies OnSetState, and only the
 * Gather and Catapault states get per-frame work in Update. Gather hands over to Catapault once no
 * active die is tweening, and SetReady ends the pull, leaving the strength that StaggerRollDice
 * turns into force. Each thrown die reports back through OnRest, and when the last one settles
 * Evaluate sums the values and passes the total to the callback given to RollDice.
 */
using Fentera;
using Fentera.Settings;
using InControl;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DiceRoller : MonoBehaviour
{
    /// <summary>
    /// Phases of a roll. Update only does per-frame work in Gather and Catapault. Idle is left at
    /// once because SetIdle calls SetGather straight away, and Ready, Marking, Waiting and Return
    /// are only entered through their public Set methods.
    /// </summary>
    public enum State
    {
        Idle,
        Gather,
        Catapault,
        Ready,
        Marking,
        Return,
        Waiting
    }

    public delegate void StateDelegate(State a_state);

    /// <summary>
    /// Receives the summed dice value in Evaluate and returns the total that is reported instead.
    /// </summary>
    public delegate int ModifyDelegate(int a_totalValue);

    public delegate void DiceRollerDelegate(DiceRoller a_diceRoller);

    /// <summary>
    /// A sphere of candidate local offsets for gathered dice. Init builds the full grid once,
    /// Refresh restores the unused set, and GetPosition hands out offsets without repeats until the
    /// next Refresh.
    /// </summary>
    [Serializable]
    public class GatherArea
    {
        [SerializeField]
        private SphereCollider m_bounds;

        [SerializeField]
        private float m_gatherSpacing;

        private List<Vector3> m_positions = new List<Vector3>();

        private List<Vector3> m_tempPositions = new List<Vector3>();

        public int Max
        {
            get
            {
                return m_positions.Count;
            }
        }

        public SphereCollider Bounds
        {
            get
            {
                return m_bounds;
            }
        }

        public List<Vector3> Positions
        {
            get
            {
                return m_positions;
            }
        }

        /// <summary>
        /// Builds a cube grid spaced m_gatherSpacing apart and centred on zero, keeping only the
        /// points inside the collider radius. For example, radius 0.05 and spacing 0.02 give
        /// gridSize floor(5) = 5 and centreOffset 2, so each axis runs -0.04, -0.02, 0, 0.02, 0.04
        /// before the sphere test. Points are appended without clearing the list, so calling this
        /// twice adds every point again.
        /// </summary>
        public void Init()
        {
            int gridSize = Mathf.FloorToInt(m_bounds.radius / m_gatherSpacing * 2f);
            float centreOffset = (float)(gridSize - 1) * 0.5f;
            for (int i = 0; i < gridSize; i++)
            {
                for (int j = 0; j < gridSize; j++)
                {
                    for (int k = 0; k < gridSize; k++)
                    {
                        Vector3 vector = new Vector3((float)i - centreOffset, (float)j - centreOffset, (float)k - centreOffset) * m_gatherSpacing;
                        // Squared lengths are compared, so the radius is squared as well and no
                        // square root is needed.
                        if (vector.sqrMagnitude <= Mathf.Pow(m_bounds.radius, 2f))
                        {
                            m_positions.Add(vector);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the list so that removals in GetPosition never shrink the master list that Max
        /// counts.
        /// </summary>
        public void Refresh()
        {
            m_tempPositions = new List<Vector3>(m_positions);
        }

        /// <summary>
        /// Picks a random remaining offset and removes it, so two dice never share a slot within
        /// one gather. If more dice are gathered than Max, the list is empty and indexing it
        /// throws.
        /// </summary>
        public Vector3 GetPosition()
        {
            int index = UnityEngine.Random.Range(0, m_tempPositions.Count);
            Vector3 result = m_tempPositions[index];
            m_tempPositions.RemoveAt(index);
            return result;
        }

        /// <summary>
        /// Draws the grid in the roller's space through a_transform, while at runtime the offsets
        /// are used as local positions under the gather container.
        /// </summary>
        public void DrawGizmos(Transform a_transform)
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawSphere(m_bounds.transform.position, 0.001f);
            Gizmos.color = Color.white;
            foreach (Vector3 position in m_positions)
            {
                Gizmos.DrawCube(a_transform.TransformPoint(position), Vector3.one * 0.001f);
            }
        }
    }

    [SerializeField]
    private Transform m_dicePool;

    /// <summary>
    /// Only read by the accessor code shown in this class as a field. No code here reads it.
    /// </summary>
    [SerializeField]
    private Vector2 m_directionRange;

    [SerializeField]
    private GatherArea m_handGatherArea;

    [SerializeField]
    private Transform m_fallenOutOfBoxY;

    [SerializeField]
    private Transform m_fallenOutOfBoxResetPosition;

    [Header("Containers")]
    [SerializeField]
    private Transform m_container;

    [SerializeField]
    private Vector3 m_containerSpacing;

    [SerializeField]
    private Transform m_gatherContainer;

    [SerializeField]
    private Transform m_throwContainer;

    [SerializeField]
    private Transform m_targetContainer;

    [Header("Selectables")]
    [SerializeField]
    private UISelectable m_rollSelectable;

    [SerializeField]
    private UISelectable m_waitingSelectable;

    [SerializeField]
    private UISelectableGroup m_selectableGroup;

    [SerializeField]
    private UISelectable m_idleSelectable;

    [SerializeField]
    private float m_bounceThreshold;

    [SerializeField]
    private SphereCollider m_idleMouseCollider;

    [Header("Dice Movement")]
    [SerializeField]
    private Transform m_dragCentrePoint;

    [SerializeField]
    private float m_dragRadius;

    [SerializeField]
    private float m_dragMaxVelocity;

    [SerializeField]
    private float m_diceThrowTimeout = 5f;

    [Header("Catapault")]
    [SerializeField]
    private AnimationCurve m_resistenceCurve;

    [SerializeField]
    private Fentera.FloatRange m_forceRange = new Fentera.FloatRange();

    [SerializeField]
    private Transform m_noForceThrowTarget;

    [SerializeField]
    private Fentera.Vector3Range m_torqueRange = new Fentera.Vector3Range();

    [SerializeField]
    private float m_minCatapaultForce;

    [SerializeField]
    private float m_maxCatapaultForce;

    [SerializeField]
    private float m_diceThrowInterval = 0.02f;

    [SerializeField]
    private float m_diceThrowIntervalMax = 0.1f;

    [SerializeField]
    private float m_noForceThrowStrength = 1f;

    [SerializeField]
    private float m_looseModifier = 0.75f;

    [SerializeField]
    private float m_hoverHeight = 0.1f;

    /// <summary>
    /// Declared as a Vector3 but set from a Vector2, so z is 0. Only x and y are read, as the
    /// minimum and maximum of each per-axis idle tumble.
    /// </summary>
    [SerializeField]
    private Vector3 m_tumbleRange = new Vector2(0.2f, 0.6f);

    [SerializeField]
    private Vector2 m_vibrationRange;

    [SerializeField]
    private float m_dragReturnRate = 0.5f;

    [SerializeField]
    private float m_dragForce = 0.5f;

    [SerializeField]
    private float m_diceGatherRate = 0.5f;

    [SerializeField]
    private float m_diceReturnRate = 0.5f;

    [Header("Strings")]
    [SerializeField]
    private StringLink m_mousePrompt;

    [SerializeField]
    private StringLink m_mousePromptRelease;

    [Header("Misc")]
    [SerializeField]
    private float m_UIHintDelay = 1f;

    /// <summary>
    /// Current phase. It is written only through SetState, so OnSetState hears about every change.
    /// </summary>
    private State m_state;

    private Die[] m_allDice;

    /// <summary>
    /// Dice currently in play, in the order they were added. RemoveDie takes from the end and
    /// GetNextDie counts from this list, so the order matters.
    /// </summary>
    private List<Die> m_activeDice = new List<Die>();

    /// <summary>
    /// Dice thrown in the current roll and not yet at rest. When it becomes empty in OnDieRest, the
    /// roll is evaluated.
    /// </summary>
    private List<Die> m_rolledDice = new List<Die>();

    private List<GatheredDice> m_gatheredDice = new List<GatheredDice>();

    private Action<int> m_rollCallback;

    /// <summary>
    /// True while the controller stick is held past its dead zone, which switches the easing rates
    /// between pull and return.
    /// </summary>
    private bool m_startPull;

    private Vector3 m_targetPosition;

    /// <summary>
    /// Normalised pull, 0 to 1. It is set each Catapault frame and read by StaggerRollDice, where 0
    /// means a throw toward m_noForceThrowTarget with a fixed force.
    /// </summary>
    private float m_throwStrength;

    private float m_throwAngle;

    /// <summary>
    /// Current eased pull distance in world units for the controller. It eases toward the stick's
    /// target distance instead of jumping to it.
    /// </summary>
    private float m_throwMagnitude;

    /// <summary>
    /// Builds up the opposite of the overshoot each time ClampToDragBounds clamps a point. Its
    /// direction bends every thrown die by 25 percent.
    /// </summary>
    private Vector2 m_dragVelocity;

    private float m_dragRadiusSquared;

    private float m_currentHoverHeight;

    private bool m_mouseMode;

    private Vector3 m_startMousePosition;

    private Coroutine m_hintCoroutine;

    public List<Die> ActiveDice
    {
        get
        {
            return m_activeDice;
        }
    }

    public UISelectable WaitingSelectable
    {
        get
        {
            return m_waitingSelectable;
        }
        set
        {
            m_waitingSelectable = value;
        }
    }

    public UISelectableGroup SelectableGroup
    {
        get
        {
            return m_selectableGroup;
        }
    }

    public ModifyDelegate ModifyTotalValue { get; set; }

    public StateDelegate OnSetState { get; set; }

    public DiceRollerDelegate OnMarkingsUpdated { get; set; }

    public float BounceThreshold
    {
        get
        {
            return m_bounceThreshold;
        }
    }

    public float Timeout
    {
        get
        {
            return m_diceThrowTimeout;
        }
    }

    // Awake gets called when the component is loaded
    private void Awake()
    {
        // The pool's children are fetched once here. GetNextDie indexes into this array from its
        // end.
        m_allDice = m_dicePool.GetComponentsInChildren<Die>();
        // Starts the gather container at the centre of the hand gather sphere, so the gather
        // offsets are relative to that point.
        m_gatherContainer.position = m_handGatherArea.Bounds.transform.position;
        // Cached so that ClampToDragBounds and the mouse strength can compare squared distances.
        m_dragRadiusSquared = m_dragRadius * m_dragRadius;
        m_idleMouseCollider.enabled = false;
    }

    // Start gets called when scene / game is actually started
    private void Start()
    {
        m_handGatherArea.Init();
    }

    // Update gets called every frame
    private void Update()
    {
        switch(m_state)
        {
            case State.Gather:
                ProcessGather();
                break;
            case State.Catapault:
                ProcessCatapault();
                break;
        }
    }

    #region Input Control
    /// <summary>
    /// SelectAction handler for the idle selectable during Catapault. With a controller it ends the
    /// pull and fixes the strength. With a mouse it only switches to mouse mode, and the release is
    /// then handled in ProcessMouseCatapault.
    /// </summary>
    private void BeginDiceRoll(UISelectable obj)
    {
        if (m_state == State.Catapault)
        {
            if (Fentera.InputManager.ActiveDeviceClass == InputDeviceClass.Controller)
            {
                InControl.InputManager.ActiveDevice.StopVibration();
                SetReady();
            }
            else
            {
                m_mouseMode = true;
                m_idleMouseCollider.enabled = false;
            }
        }
    }

    /// <summary>
    /// Public entry point for a roll. The group is unlocked before TrySetGroup so that it can be
    /// made current, and it is locked again only if that succeeds. The move hint coroutine is kept
    /// so that HideMoveHint can stop it.
    /// </summary>
    public void StartDice()
    {
        m_hintCoroutine = StartCoroutine(ShowMoveHint());

        UISelection.UnlockGroup(SelectableGroup);

        if (UISelection.TrySetGroup(SelectableGroup, false))
        {
            UISelection.LockGroup(SelectableGroup);
        }

        SetIdle();
    }
    #endregion

    private void OnDrawGizmosSelected()
    {
        m_handGatherArea.DrawGizmos(transform);
        Gizmos.color = Color.red;
        // Fifteen-degree steps give 24 segments, drawing the drag radius as a circle in the XZ
        // plane around the drag centre.
        var increment = 15f * Mathf.Deg2Rad;
        var angle = 0f;
        var ringTotal = Mathf.FloorToInt(360f / increment);
        for(var i = 0; i < ringTotal; ++ i)
        {
            var newAngle = angle + increment;
            var start = new Vector3(m_dragCentrePoint.position.x + Mathf.Cos(angle) * m_dragRadius, m_dragCentrePoint.position.y, m_dragCentrePoint.position.z + Mathf.Sin(angle) * m_dragRadius);
            var end = new Vector3(m_dragCentrePoint.position.x + Mathf.Cos(newAngle) * m_dragRadius, m_dragCentrePoint.position.y, m_dragCentrePoint.position.z + Mathf.Sin(newAngle) * m_dragRadius);
            Gizmos.DrawLine(start, end);
            angle = newAngle;
        }
        Gizmos.color = Color.white;
        Gizmos.DrawLine(m_dragCentrePoint.position, m_gatherContainer.position);
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(m_gatherContainer.position, m_targetContainer.position);
    }

    private void SetState(State a_state)
    {
        m_state = a_state;
        if (OnSetState != null)
        {
            OnSetState(m_state);
        }
    }

    /// <summary>
    /// Stays in Gather while any active die is still tweening into the cluster, so the pull never
    /// starts with dice in motion. With no active dice it passes to Catapault at once.
    /// </summary>
    private void ProcessGather()
    {
        for(var i = 0; i < m_activeDice.Count; ++ i)
        {
            if(m_activeDice[i].IsTweening)
            {
                return;
            }
        }
        SetCatapault();
    }

    private void StartMouseThrow()
    {
        m_mouseMode = true;
        m_startMousePosition = GetNormalisedThrow();
    }

    /// <summary>
    /// Mouse input is the viewport offset from m_startMousePosition. Controller input is the raw
    /// Move axis, with x and y in stick space.
    /// </summary>
    private Vector3 GetNormalisedThrow()
    {
        Vector3 ret = Vector3.zero;

        if(m_mouseMode)
        {
            Vector3 viewport = UICamera.mainCamera.ScreenToViewportPoint(Input.mousePosition);
            ret = viewport - m_startMousePosition;
        }
        else
        {
            var inputAxis = Fentera.InputManager.Instance.GetAxis(InputAxis.Move);
            ret = inputAxis;
        }

        return ret;
    }

    /// <summary>
    /// Bails out and stops vibration unless the roller's group is selected and the idle selectable
    /// is hovered, so losing focus freezes the pull.
    /// </summary>
    private void ProcessCatapault()
    {
        var selection = UISelectionManager.GetSelection(SelectableGroup.SelectionCategory);
        if (selection.IsValid == false || selection.SelectedGroup != SelectableGroup || selection.HoveredObject != m_idleSelectable)
        {
            InControl.InputManager.ActiveDevice.StopVibration();
            return;
        }

        var normalisedThrow = GetNormalisedThrow();
        var normalisedThrowSquared = normalisedThrow.sqrMagnitude;

        if (m_mouseMode)
        {
            // In mouse mode the release prompt is shown and the select action is removed, so that
            // letting go of the button is handled only by the GetMouseButtonUp check.
            m_idleSelectable.TitleContextText = m_mousePromptRelease;
            m_idleSelectable.SelectAction = null;

            UI2D.Instance.PrimaryNavBar.Refresh();

            ProcessMouseCatapault();
            return;
        }
        # region Controller Stuff

        var throwStrength = 0f;
        var distance = 0f;
        var angle = m_throwAngle;
        // A squared length of 0.01 is a dead zone of 0.1 on the stick. Half deflection gives
        // distance 0.25, a target pull of 0.25 × m_dragRadius, and vibration of 0.1.
        if(normalisedThrowSquared > 0.01f)
        {
            if(m_startPull == false)
            {
                m_startPull = true;
                // The first pull re-arms BeginDiceRoll as the select action if it was cleared, so
                // the controller's select button can release the throw.
                if(m_idleSelectable.SelectAction == null)
                {
                    m_idleSelectable.SelectAction = BeginDiceRoll;
                    UI2D.Instance.PrimaryNavBar.Refresh();
                    UI2D.Instance.PrimaryNavBar.SetMoveControl(true);
                }
                HideMoveHint();
            }
            angle = Mathf.Atan2(normalisedThrow.y, normalisedThrow.x);
            distance = normalisedThrowSquared;
            var force = distance * m_dragRadius;
            throwStrength = force;

            if (SettingsManager.Instance && SettingsManager.Instance.ControlSettings.Vibration)
            {
                InControl.InputManager.ActiveDevice.Vibrate(distance * 0.4f);
            }
            else
            {
                InControl.InputManager.ActiveDevice.StopVibration();
            }
        }
        else if(m_startPull)
        {
            m_startPull = false;
            m_throwMagnitude = 0f;
            m_throwStrength = 0;
            m_targetPosition = m_dragCentrePoint.position;

            InControl.InputManager.ActiveDevice.StopVibration();
        }

        // The easing step is the resistance curve at the current strength times deltaTime divided
        // by the rate. A larger m_dragForce or m_dragReturnRate therefore means slower movement.
        // The strength comes from last frame's magnitude, before this frame's MoveTowards.
        var decayRate = !m_startPull ? m_dragReturnRate : m_dragForce;
        m_throwStrength = Mathf.Clamp(m_throwMagnitude / m_dragRadius, 0f, 1f);
        var balancedThrowStrength = m_resistenceCurve.Evaluate(m_throwStrength) * (Time.deltaTime / decayRate);
        m_throwMagnitude = Mathf.MoveTowards(m_throwMagnitude, throwStrength, balancedThrowStrength);
        m_throwAngle = angle;
        var inverseStrength = 1f - m_throwStrength;
        // The pull is applied in the XZ plane: the stick's y axis drives z, and angle 0 points
        // along +x from the drag centre.
        var x = Mathf.Cos(m_throwAngle) * m_throwMagnitude;
        var z = Mathf.Sin(m_throwAngle) * m_throwMagnitude;
        m_targetPosition = m_dragCentrePoint.position + new Vector3(x, 0f, z);
        // The container follows the target at 2 units per second rather than snapping.
        m_gatherContainer.position = Vector3.MoveTowards(m_gatherContainer.position, m_targetPosition, Time.deltaTime / 0.5f);

        foreach(var gDice in m_gatheredDice)
        {
            var time = Time.time + gDice.Time;
            // The floor of 0.00001 keeps the step positive even when the rate or deltaTime is 0.
            var speed = Mathf.Max(0.00001f, Time.deltaTime * (!m_startPull ? m_diceReturnRate : m_diceGatherRate));
            // At strength 0 dice sit at their loose offsets, and at 1 they are packed tightly. The
            // bob and idle tumble scale with 1 - strength, so a full pull stills them while the
            // vibration grows.
            var targetPosition = Vector3.Lerp(gDice.LoosePosition, gDice.TightPosition, m_throwStrength);

            var sinY = Mathf.Sin(time) * (m_currentHoverHeight * inverseStrength);
            targetPosition.y += sinY;

            gDice.DiceTransform.localPosition = Vector3.MoveTowards(gDice.DiceTransform.localPosition, targetPosition, speed);

            var rotX = Mathf.Sin(time * UnityEngine.Random.Range(m_vibrationRange.x, m_vibrationRange.y)) * m_throwStrength;
            var rotY = Mathf.Sin(time * UnityEngine.Random.Range(m_vibrationRange.x, m_vibrationRange.y)) * m_throwStrength;
            var rotZ = Mathf.Sin(time * UnityEngine.Random.Range(m_vibrationRange.x, m_vibrationRange.y)) * m_throwStrength;

            rotX += gDice.IdleTumble.x * inverseStrength;
            rotY += gDice.IdleTumble.y * inverseStrength;
            rotZ += gDice.IdleTumble.z * inverseStrength;

            gDice.DiceTransform.Rotate(rotX, rotY, rotZ);
        }

        // Hover height grows from 0, set in SetCatapault, toward m_hoverHeight, so the bobbing
        // fades in.
        m_currentHoverHeight = Mathf.Lerp(m_currentHoverHeight, m_hoverHeight, Time.deltaTime);

        #endregion
    }

    private void ProcessMouseCatapault()
    {
        // Projects the mouse ray onto the horizontal plane at the container's height. Dividing the
        // direction by its y gives the step per unit of height. For example, an origin 2 above the
        // plane moves 2 of those steps to land at the plane's y.
        var ray = UI3D.Instance.UICamera.cachedCamera.ScreenPointToRay(Input.mousePosition);
        var rayOriginHeightDifference = ray.origin.y - m_gatherContainer.transform.position.y;
        var rayDirectionAtHeightDifference = ray.direction / ray.direction.y;
        var worldPoint = ray.origin - (rayDirectionAtHeightDifference * rayOriginHeightDifference);

        var clampedPosition = ClampToDragBounds(worldPoint);
        m_gatherContainer.transform.position = clampedPosition;

        var centreDelta = clampedPosition - m_dragCentrePoint.position;
        var centreDeltaMagnitude = centreDelta.sqrMagnitude;
        // Squared ratio, so a point halfway to the edge gives 0.25 and the edge gives 1. The clamp
        // keeps the value at 1 or below.
        m_throwStrength = centreDeltaMagnitude / m_dragRadiusSquared;

        foreach (var gDice in m_gatheredDice)
        {
            // In mouse mode dice move straight to their tight offsets at 4 units per second, with
            // no loose state or hover.
            gDice.DiceTransform.localPosition = Vector3.MoveTowards(gDice.DiceTransform.localPosition, gDice.TightPosition, Time.deltaTime / 0.25f);

            var rotX = Mathf.Sin((Time.time + gDice.Time) * UnityEngine.Random.Range(m_vibrationRange.x, m_vibrationRange.y)) * m_throwStrength;
            var rotY = Mathf.Sin((Time.time + gDice.Time) * UnityEngine.Random.Range(m_vibrationRange.x, m_vibrationRange.y)) * m_throwStrength;
            var rotZ = Mathf.Sin((Time.time + gDice.Time) * UnityEngine.Random.Range(m_vibrationRange.x, m_vibrationRange.y)) * m_throwStrength;

            gDice.DiceTransform.Rotate(rotX, rotY, rotZ);
        }

        if (Input.GetMouseButtonUp(0))
        {
            SetReady();
        }
    }

    /// <summary>
    /// Points inside the radius pass unchanged. Outside points are pulled back onto the circle, and
    /// the overshoot is subtracted from m_dragVelocity.
    /// </summary>
    private Vector3 ClampToDragBounds(Vector3 a_targetPosition)
    {
        var directionSquared = Vector3.SqrMagnitude(a_targetPosition - m_dragCentrePoint.position);
        if(directionSquared < m_dragRadiusSquared)
        {
            return a_targetPosition;
        }
        var newDirection = a_targetPosition - m_dragCentrePoint.position;
        m_dragVelocity -= new Vector2(newDirection.x, newDirection.z);
        return m_dragCentrePoint.position + newDirection.normalized * m_dragRadius;
    }

    /// <summary>
    /// Clears any current dice first, so the result has exactly a_count dice taken fresh from the
    /// pool.
    /// </summary>
    public void Init(int a_count)
    {
        Clear();
        for (int i = 0; i < a_count; ++i)
        {
            AddDie(GetNextDie());
        }
    }

    /// <summary>
    /// Takes dice from the end of the pool array backwards. A pool of 6 with 0 active gives index
    /// 5, then 4, and so on. There must be fewer active dice than pool dice, or the index goes
    /// negative.
    /// </summary>
    private Die GetNextDie()
    {
        var index = m_allDice.Length - m_activeDice.Count - 1;
        return m_allDice[index];
    }

    /// <summary>
    /// Hooks the die into marking events, the selectable group and the roller, then rebuilds the
    /// wrap-around navigation for the grown list.
    /// </summary>
    private void AddDie(Die a_die)
    {
        a_die.OnMarkUpdated += DieMarkUpdated;
        a_die.Roller = this;
        SelectableGroup.Add(a_die.Selectable);
        a_die.Selectable.SelectAction = OnDieSelected;
        m_activeDice.Add(a_die);
        RefreshDiceSelectables();
    }

    /// <summary>
    /// Removes the most recently added die, puts it back in the pool at its start pose and relinks
    /// navigation. It does nothing when no dice are active.
    /// </summary>
    public void RemoveDie()
    {
        if (m_activeDice.Count > 0)
        {
            var index = m_activeDice.Count - 1;
            var die = m_activeDice[index];
            die.transform.parent = m_dicePool;
            die.transform.localPosition = die.StartPos;
            die.transform.localRotation = die.StartRot;
            SelectableGroup.Remove(die.Selectable);
            m_activeDice.RemoveAt(index);
            RefreshDiceSelectables();
        }
    }

    /// <summary>
    /// Adds one more die in the middle of a roll and marks it for use, so it joins the current
    /// cluster at once.
    /// </summary>
    public void AddDieToGather()
    {
        var die = GetNextDie();
        AddDie(die);
        die.Use = true;
        Gather(die);
    }

    /// <summary>
    /// A new list is used and the free offsets are refilled, so each gather starts without any slot
    /// claims from the last one.
    /// </summary>
    public void SetGather()
    {
        SetState(State.Gather);
        UI2D.Instance.PrimaryNavBar.SetMoveControl(true);

        m_gatheredDice = new List<GatheredDice>();
        m_handGatherArea.Refresh();
        for (int i = 0; i < m_activeDice.Count; ++i)
        {
            Gather(m_activeDice[i]);
        }
    }

    /// <summary>
    /// Every die is reset, but only dice with Use set are parented and tweened into the cluster, so
    /// unused dice take no grid slot.
    /// </summary>
    private void Gather(Die a_die)
    {
        a_die.TriggerEffect("pickup");
        a_die.Reset();
        if(a_die.Use == true)
        {
            a_die.transform.parent = m_gatherContainer;
            var position = m_handGatherArea.GetPosition();
            var rotation = UnityEngine.Random.rotation;
            // The loose offset lies m_looseModifier further out along the line from the sphere
            // centre. A die at the exact centre gets a zero normal and stays in place.
            var looseDirection = position - Vector3.zero;
            var loosePosition = position + looseDirection.normalized * m_looseModifier;

            m_gatheredDice.Add(new GatheredDice
            {
                DiceTransform = a_die.transform,
                TightPosition = position,
                LoosePosition = loosePosition,
                StartRotation = rotation,
                IdleTumble = new Vector3(UnityEngine.Random.Range(m_tumbleRange.x, m_tumbleRange.y), UnityEngine.Random.Range(m_tumbleRange.x, m_tumbleRange.y), UnityEngine.Random.Range(m_tumbleRange.x, m_tumbleRange.y)),
                Time = UnityEngine.Random.Range(0f, 1000f),
            });
            a_die.TweenTo(loosePosition, rotation);
        }
    }

    /// <summary>
    /// A controller gets no select action yet, since ProcessCatapault assigns it on the first pull.
    /// A mouse can release straight away. The hover is locked to the idle selectable so
    /// ProcessCatapault's hover check passes. The container is recentred before SetGather parents
    /// the dice to it.
    /// </summary>
    public void SetIdle()
    {
        if(Fentera.InputManager.ActiveDeviceClass == InputDeviceClass.Controller)
        {
            m_idleSelectable.SelectAction = null;
        }
        else
        {
            m_idleSelectable.SelectAction = BeginDiceRoll;
        }
        UISelection.TryHover(m_idleSelectable);
        UISelection.LockHoveredObject(m_idleSelectable);
        SetState(State.Idle);
        m_gatherContainer.position = m_handGatherArea.Bounds.transform.position;
        SetGather();
    }

    /// <summary>
    /// Resets every pull variable so that each catapault phase starts centred and at zero strength.
    /// The mouse collider is only enabled for non-controller input.
    /// </summary>
    private void SetCatapault()
    {
        if (Fentera.InputManager.ActiveDeviceClass == InputDeviceClass.Controller)
        {
            m_idleSelectable.TitleContextText = null;
            m_idleMouseCollider.enabled = false;

            UI2D.Instance.PrimaryNavBar.Refresh();
            UI2D.Instance.PrimaryNavBar.SetMoveControl(true);
        }
        else
        {
            m_idleSelectable.TitleContextText = m_mousePrompt;
            m_idleMouseCollider.enabled = true;

            UI2D.Instance.PrimaryNavBar.Refresh();
        }

        m_mouseMode = false;
        m_startPull = false;
        m_throwMagnitude = 0f;
        m_throwStrength = 0f;
        m_throwAngle = 0f;
        m_currentHoverHeight = 0f;
        m_targetPosition = m_gatherContainer.position;

        SetState(State.Catapault);
    }

    /// <summary>
    /// Ends the pull. m_throwStrength is left untouched here, so the value from the last catapault
    /// frame is the one RollDice will use.
    /// </summary>
    public void SetReady()
    {
        m_idleSelectable.TitleContextText = null;
        m_idleMouseCollider.enabled = false;

        SelectableGroup.DefaultSelectable = m_rollSelectable;
        SetState(State.Ready);
        HideMoveHint();
    }

    public void SetMarking()
    {
        // Expects at least one active die, because it indexes the first.
        SelectableGroup.DefaultSelectable = m_activeDice[0].Selectable;
        SetState(State.Marking);
    }

    public void SetWaiting()
    {
        SelectableGroup.DefaultSelectable = m_waitingSelectable;
        SetState(State.Waiting);
    }

    /// <summary>
    /// Reparents every die to the pool and tweens it back to its start pose, whether or not it was
    /// used.
    /// </summary>
    public void SetReturn()
    {
        SetState(State.Return);
        for (int i = 0; i < m_activeDice.Count; ++i)
        {
            var die = m_activeDice[i];
            die.transform.parent = m_dicePool;
            die.TweenTo(die.StartPos, die.StartRot);
        }
    }

    /// <summary>
    /// Colliders of the rolled dice are turned off until each die is actually thrown, so waiting
    /// dice in the cluster don't collide with each other.
    /// </summary>
    public void RollDice(Action<int> a_callback)
    {
        m_rollCallback = a_callback;
        for (int i = 0; i < m_activeDice.Count; ++i)
        {
            var die = m_activeDice[i];
            if (die.Use == true)
            {
                die.GetComponent<Collider>().enabled = false;
                m_rolledDice.Add(die);
            }
        }
        StartCoroutine(StaggerRollDice());
    }

    private IEnumerator StaggerRollDice()
    {
        // Force scales linearly from m_minCatapaultForce at strength 0+ to m_maxCatapaultForce at
        // 1. Exactly 0 falls back to m_noForceThrowStrength.
        var forceModifier = m_throwStrength != 0 ? m_minCatapaultForce + (m_throwStrength * (m_maxCatapaultForce - m_minCatapaultForce)) : m_noForceThrowStrength;
        var interval = m_diceThrowInterval;
        // The total stagger is capped. Ten dice at 0.02 would take 0.2, which is over the 0.1 cap,
        // so the interval becomes 0.01.
        if (m_rolledDice.Count * m_diceThrowInterval > m_diceThrowIntervalMax)
        {
            interval = m_diceThrowIntervalMax / m_rolledDice.Count;
        }
        for (int i = 0; i < m_rolledDice.Count; ++i)
        {
            var die = m_rolledDice[i];
            var target = m_throwStrength != 0 ? m_targetContainer : m_noForceThrowTarget;
            var dieDirection = (target.position - die.transform.position).normalized;
            // The Vector2 components are placed into x and y of the blend vector, and the
            // direction is then lerped a quarter of the way toward it.
            var normVel = m_dragVelocity.normalized;
            var normalVel = new Vector3(normVel.x, normVel.y, 0);
            dieDirection = Vector3.Lerp(dieDirection, normalVel, 0.25f);
            die.transform.parent = m_throwContainer;
            die.GetComponent<Collider>().enabled = true;
            die.Roll(dieDirection, forceModifier + m_forceRange.Value, m_torqueRange.Value);
            // Subscribing per throw and unsubscribing in OnDieRest means each die reports rest
            // once per roll.
            die.OnRest += OnDieRest;
            yield return new WaitForSeconds(interval);
        }
    }

    /// <summary>
    /// Evaluation waits for the last thrown die to come to rest, so the values are read only after
    /// all dice have settled.
    /// </summary>
    private void OnDieRest(Die a_die)
    {
        a_die.OnRest -= OnDieRest;
        m_rolledDice.Remove(a_die);
        if (m_rolledDice.Count == 0)
        {
            Evaluate();
        }
    }

    /// <summary>
    /// Lays the dice in a row centred on the container: three dice get offsets -1, 0 and 1, and two
    /// get -0.5 and 0.5, each multiplied by m_containerSpacing.
    /// </summary>
    public void Align()
    {
        for (int i = 0; i < m_activeDice.Count; ++i)
        {
            var die = m_activeDice[i];
            die.transform.parent = m_container;
            var offset = i - m_activeDice.Count / 2f + 0.5f;
            die.TweenTo(m_containerSpacing * offset, die.transform.localRotation);
        }
    }

    /// <summary>
    /// Every rotation is adjusted before any value is read. The sum covers all active dice,
    /// including ones not used in this roll, and the modifier is applied before the callback.
    /// </summary>
    private void Evaluate()
    {
        var totalValue = 0;
        for (int i = 0; i < m_activeDice.Count; ++i)
        {
            m_activeDice[i].AdjustDiceRotation();
        }
        for (int i = 0; i < m_activeDice.Count; ++i)
        {
            totalValue += m_activeDice[i].Value;
        }
        if (ModifyTotalValue != null)
        {
            totalValue = ModifyTotalValue(totalValue);
        }
        if (m_rollCallback != null)
        {
            m_rollCallback(totalValue);
        }
    }

    /// <summary>
    /// Disables the mouse collider and returns every active die to the pool one at a time through
    /// RemoveDie.
    /// </summary>
    public void Clear()
    {
        m_idleMouseCollider.enabled = false;
        while(m_activeDice.Count > 0)
        {
            RemoveDie();
        }
    }

    private void DieMarkUpdated(Die a_die)
    {
        if(OnMarkingsUpdated != null)
        {
            OnMarkingsUpdated(this);
        }
    }

    /// <summary>
    /// Links the dice in a ring: the first die's left is the last die and the last die's right is
    /// the first. A single die gets no neighbours.
    /// </summary>
    private void RefreshDiceSelectables()
    {
        for (int i = 0; i < m_activeDice.Count; ++i)
        {
            var die = m_activeDice[i];
            if (i == 0)
            {
                if (m_activeDice.Count > 1)
                {
                    var end = m_activeDice[m_activeDice.Count - 1].Selectable;
                    die.Selectable.selectOnLeft = end;
                }
                else
                {
                    die.Selectable.selectOnLeft = null;
                }
            }
            else
            {
                var previous = m_activeDice[i - 1];
                die.Selectable.selectOnLeft = previous.Selectable;
            }

            if (i == m_activeDice.Count - 1)
            {
                if (m_activeDice.Count > 1)
                {
                    var start = m_activeDice[0].Selectable;
                    die.Selectable.selectOnRight = start;
                }
                else
                {
                    die.Selectable.selectOnRight = null;
                }
            }
            else
            {
                var next = m_activeDice[i + 1];
                die.Selectable.selectOnRight = next.Selectable;
            }
        }
    }

    /// <summary>
    /// Only selectables that carry a Die toggle a mark. Others are ignored.
    /// </summary>
    private void OnDieSelected(UISelectable a_selectable)
    {
        var die = a_selectable.GetComponent<Die>();
        if(die != null)
        {
            die.ToggleMark();
        }
    }

    /// <summary>
    /// True when y is below the height of the out-of-box marker.
    /// </summary>
    public bool YOutOfBounds(float y)
    {
        return m_fallenOutOfBoxY.position.y > y;
    }

    public void ResetOutOfBoundsDie(Die a_die)
    {
        a_die.transform.position = m_fallenOutOfBoxResetPosition.transform.position;
    }

    #region Animation stuff
    /// <summary>
    /// Counts down by frame time rather than using WaitForSeconds, then highlights the move control
    /// on the nav bar.
    /// </summary>
    private IEnumerator ShowMoveHint()
    {
        var hintTime = m_UIHintDelay;
        while (hintTime >= 0.0f)
        {
            hintTime -= Time.deltaTime;
            yield return null;
        }

        UI2D.Instance.HighlightNavBarElement(NavBarControl.NavElementTag.navbar_move, true);
    }

    /// <summary>
    /// Stops the pending hint if it has not fired yet, so a quick pull never shows the highlight.
    /// </summary>
    private void HideMoveHint()
    {
        UI2D.Instance.HighlightNavBarElement(NavBarControl.NavElementTag.navbar_move, false);
        if(m_hintCoroutine != null)
        {
            StopCoroutine(m_hintCoroutine);
        }
    }
    #endregion
    
    /// <summary>
    /// Per-die record for one gather: tight and loose local offsets, the random idle tumble and the
    /// phase offset used for bobbing.
    /// </summary>
    private struct GatheredDice
    {
        public Transform DiceTransform;
        public Vector3 TightPosition;
        public Vector3 LoosePosition;
        public Quaternion StartRotation;
        public Vector3 IdleTumble;
        public float Time;
    }
}
