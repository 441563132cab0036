using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using  Fentera;
using Action = System.Action;
using  Fentera.Data;

using NodeCanvas.Framework;


using ParadoxNotion;
using ParadoxNotion.Serialization;

/// <summary>
/// All the spices in the game.
/// </summary>
public class Spice : MonoBehaviour, ITaskSystem, ICardProcessorOwner, ISerializationCallbackReceiver, ITaskHolder, ITaskHolderProxy, IAsset
{

  private static List<Spice> m_allSpiceInstances = new List<Spice>();

  [SerializeField] private string m_id;
  [SerializeField, HideInInspector] private string m_assetGuid;
  [SerializeField] private ActivationTriggerType m_activationTrigger = ActivationTriggerType.PreMove;
  [SerializeField] private ActionTask m_actionTask;
  [SerializeField, HideInInspector] private string m_actionTaskString;
  [SerializeField] private ActionTask m_secondaryActionTask;
  [SerializeField, HideInInspector] private string m_secondaryActionTaskString;
  [SerializeField] private Blackboard _blackboard;
  [SerializeField] private bool m_repeatable = false;
  [SerializeField] private bool m_blocksPlayer = false;
  [SerializeField, AssetBundleLink(typeof(SpiceModel), "spicemodels", true)] private string m_model;
  [SerializeField] private bool m_toppleOnComplete = false;
  [SerializeField, Tooltip("Don't jump the spice up when the card it is sitting on is 'revealed'")]
  private bool m_dontJumpOnFlip = false;
  [SerializeField] private bool m_assetVisible = true;

  [SerializeField, Header("Spice Movement")]
  private float m_jumpHeight = 0.05f;
  [SerializeField] private float m_moveDuration = 0.5f;
  [SerializeField] private float m_faceDuration = 0.5f;
  [SerializeField] private AnimationCurve m_movementCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
  [SerializeField] private AnimationCurve m_jumpCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
  [SerializeField] private float m_toppleForce = 2;
  [SerializeField] private float m_toppleDuration = 2;

  [SerializeField] private CardRarity m_defaultRarity = CardRarity.Common;

  [SerializeField] private List<EventListener> m_eventListeners = new List<EventListener>();
  private CardProcessor m_cardProcessor = new CardProcessor();

  public delegate void OnSpiceMoveHandler(Spice a_spice, MapLayoutSlot a_target);
  public delegate void RarityDelgate(CardRarity a_rarity);

  private string m_instanceId;

  public string Id { get { return m_id; } set { m_id = value; } }
  public string InstanceId { get { return m_instanceId; }  }
  public ActivationTriggerType ActivationTrigger{ get { return m_activationTrigger; }  }
  public ActionTask ActionTask { get { return m_actionTask; } set { m_actionTask = value; } }
  public ActionTask SecondaryActionTask { get { return m_secondaryActionTask; } set { m_secondaryActionTask = value; } }
  public OnSpiceMoveHandler OnSpiceMoved { get; set; }
  public bool Repeatable { get { return m_repeatable; } }
  public bool BlocksPlayer { get { return m_blocksPlayer; } }
  public bool Complete { get { return m_complete; } set { m_complete = value; } }
  public MapLayoutSlot Slot { get { return m_slot; } }
  public CardRarity Rarity { get { return m_rarity; } }
  public bool DontJumpOnFlip { get { return m_dontJumpOnFlip; } }
  public bool HasModel { get { return m_spiceModel != null && m_spiceModel.gameObject.activeInHierarchy; } }

  private float m_timeStarted;

  private float? m_faceTime = null;
  private Quaternion m_faceFrom;
  private Quaternion m_faceTo;

  private Vector3 m_moveFrom;
  private Vector3 m_moveTo;
  private float? m_moveTime = null;

  private float m_currentMoveDuration;
  private float m_currentFaceDuration;

  private MapLayoutSlot m_moveTarget;
  public MapLayoutSlot MoveTarget { get { return m_moveTarget; } }

  private StateType m_state = StateType.Idle;
  private float m_toppleTimer;

  private bool m_complete = false;

  private MapLayoutSlot m_slot;

  private CardRarity m_rarity;

  private SpiceModel m_spiceModel;

  public enum Direction
  {
    Up,
    Left,
    Down,
    Right,
    None
  }

  public enum StateType
  {
    Idle,
    Moving,
    Rotating
  }

  public SpiceLink This { get { return new SpiceLink(this); } }

  public static Spice GetSpiceInstanceByInstanceId(string a_spiceInstanceId)
  {
    for (int i = 0; i < m_allSpiceInstances.Count; ++i)
    {
      Spice spice = m_allSpiceInstances[i];

      if (spice.InstanceId == a_spiceInstanceId)
      {
        return spice;
      }
    }

    return null;
  }

  public enum ActivationTriggerType
  {
    PreMove,
    PostMove
  }

  private void OnEnable()
  {
    this.SendTaskOwnerDefaults();
  }

  private void Awake()
  {
    m_rarity = m_defaultRarity;
  }
  private void Start()
  {
    // Make sure the effects are at the right quality.
    UpdateRarityEffects(CardRarity.None);
  }

  private void Update()
  {
    m_cardProcessor.Update();

    if (m_state == StateType.Moving)
    {
      if (m_faceTime != null)
      {
        UpdateMoveRotation();
      }
      else if (m_moveTime != null)
      {
        UpdateMovePosition();
      }
      else if (m_hasPendingRotation)
      {
        OnMoveComplete();
        RotateTo(m_pendingDirection);
      }
      else
      {
        OnMoveComplete();
      }
    }
    else if (m_state == StateType.Rotating)
    {
      if (m_faceTime != null)
      {
        UpdateMoveRotation();
      }
      else
      {
        m_state = StateType.Idle;
      }
    }
  }

  private void OnDestroy()
  {
    m_allSpiceInstances.Remove(this);
  }

  public SpiceData Save()
  {
    SpiceData spiceData = new SpiceData();
    spiceData.Id = Id;
    spiceData.InstanceId = InstanceId;
    spiceData.LocalRotX = transform.localRotation.x;
    spiceData.LocalRotY = transform.localRotation.y;
    spiceData.LocalRotZ = transform.localRotation.z;
    spiceData.LocalRotW = transform.localRotation.w;

    if (m_rarity != m_defaultRarity)
    {
      spiceData.OverrideRarity = (int)m_rarity;
    }

    spiceData.HideCounter = m_hideCounter;

    if (_blackboard != null)
    {
      spiceData.BlackboardData = _blackboard.Save();
    }
    else
    {
      spiceData.BlackboardData = null;
    }

    return spiceData;
  }

  private void Load(SpiceData a_spiceData)
  {
    Quaternion rot = new Quaternion(a_spiceData.LocalRotX, a_spiceData.LocalRotY, a_spiceData.LocalRotZ, a_spiceData.LocalRotW);

    m_instanceId = a_spiceData.InstanceId;

    if (string.IsNullOrEmpty(m_instanceId))
    {
      m_instanceId = Guid.NewGuid().ToString();
    }

    if (a_spiceData.OverrideRarity > 0)
    {
      SetRarity((CardRarity)a_spiceData.OverrideRarity);
    }

    transform.localRotation = rot;

    m_hideCounter = a_spiceData.HideCounter;

    if (_blackboard != null)
    {
      _blackboard.Load(a_spiceData.BlackboardData);
    }
  }

  private IEnumerator Spawn(bool a_triggerSpawnEffects)
  {
    if (!string.IsNullOrEmpty(m_model))
    {
      AssetBundleLoadAssetOperation operation = AssetBundleManager.Instance.LoadAssetAsync<GameObject>(m_model);

      if (operation != null)
      {
        while (operation.MoveNext())
        {
          yield return operation.Current;
        }

        GameObject spiceModelObject = operation.GetAsset<GameObject>();
        SpiceModel spiceModelPrefab = spiceModelObject.GetComponent<SpiceModel>();
        m_spiceModel = ObjectUtils.Instantiate(spiceModelPrefab, transform, true);

        m_spiceModel.gameObject.SetActive(m_hideCounter == 0);

        if (a_triggerSpawnEffects)
        {
          m_spiceModel.Spawn();
        }

        UpdateRarityEffects(m_rarity);
      }
    }
  }

  public static Spice Create(Spice a_prefab, MapLayoutSlot a_slot, SpiceData a_data = null)
  {
    Spice spice = Instantiate(a_prefab) as Spice;
    spice.transform.parent = a_slot.transform;
    spice.transform.localPosition = Vector3.zero;
    spice.transform.localRotation = Quaternion.identity;
    spice.transform.localScale = Vector3.one;

    if (a_data == null)
    {
      spice.m_instanceId = Guid.NewGuid().ToString();
    }
    else
    {
      spice.Load(a_data);
    }

    spice.StartCoroutine(spice.Spawn(a_data == null));

    a_slot.AddSpice(spice);
    spice.transform.position = a_slot.GetSpiceWorldPosition(spice);
    spice.m_slot = a_slot;

    m_allSpiceInstances.Add(spice);

    spice.SubscribeEventListeners();

    return spice;
  }

  public static Quaternion GetRotation(Direction a_rotation)
  {
    switch (a_rotation)
    {
      case Direction.Up:
        return Quaternion.identity;
      case Direction.Left:
        return Quaternion.Euler(0, -90, 0);
      case Direction.Down:
        return Quaternion.Euler(0, 180, 0);
      case Direction.Right:
        return Quaternion.Euler(0, 90, 0);
    }

    return Quaternion.identity;
  }

  public static Direction GetDirection(Quaternion a_rotation)
  {
    Vector3 euler = a_rotation.eulerAngles;
    float degrees = euler.y;
    
    if (degrees < 0)
    {
      degrees = 360 + degrees;
    }

    if (degrees >= 45 && degrees < 135)
    {
      return Direction.Right;
    }
    else if (degrees >= 135 && degrees < 225)
    {
      return Direction.Down;
    }
    else if (degrees >= 225 && degrees < 315)
    {
      return Direction.Left;
    }
    else
    {
      return Direction.Up;
    }
  }

  public void MoveTo(MapLayoutSlot a_target, Quaternion a_faceDirection)
  {
    bool hasModel = HasModel;

    m_moveTarget = a_target;
    m_slot.MoveSpice(this, a_target);
    m_slot = a_target;

    if (m_faceFrom != a_faceDirection)
    {
      m_faceTime = Game.RealTime;
      m_faceFrom = transform.localRotation;
      m_faceTo = a_faceDirection;
      float duration = m_faceDuration;

      // Wait until the model is there.
      if (!hasModel || m_faceFrom == m_faceTo)
      {
        duration = 0;
      }

      m_currentFaceDuration = duration;
    }
    else
    {
      m_currentFaceDuration = 0;
    }

    m_moveTime = Game.RealTime;
    m_moveFrom = transform.position;
    m_moveTo = m_slot.GetSpiceWorldPosition(this);

    float d = Vector3.Distance(m_moveTo, m_moveFrom);

    float move = m_moveDuration;

    // Wait until the model is there.
    if (!hasModel || d <= 0.01)
    {
      move = 0;
    }

    m_currentMoveDuration = move;
    m_state = StateType.Moving;

    if (hasModel)
    {
      m_spiceModel.TriggerEffect("spice_move_start");
    }
  }

  private bool m_hasPendingRotation = false;
  private Quaternion m_pendingDirection;

  public void RotateTo(Quaternion a_faceDirection, bool a_force = false)
  {
    if (m_state == StateType.Moving && !a_force)
    {
      m_pendingDirection = a_faceDirection;
      m_hasPendingRotation = true;
      return;
    }

    bool hasModel = HasModel;

    if (m_faceFrom != a_faceDirection)
    {
      m_faceTime = Game.RealTime;
      m_faceFrom = transform.localRotation;
      m_faceTo = a_faceDirection;
      float duration = m_faceDuration;

      // Wait until the model is there.
      if (!hasModel || m_faceFrom == m_faceTo)
      {
        duration = 0;
      }

      m_currentFaceDuration = duration;
    }
    else
    {
      m_currentFaceDuration = 0;
    }

    m_hasPendingRotation = false;

    m_state = StateType.Rotating;
  }

  private void UpdateMovePosition()
  {
    float t = 1;
    if (m_currentMoveDuration > 0)
    {
      t = (Game.RealTime - m_moveTime.Value) / m_currentMoveDuration;
      transform.position = Vector3.Lerp(m_moveFrom, m_moveTo, m_movementCurve.Evaluate(t));
      transform.position += Vector3.up * (m_jumpHeight * m_jumpCurve.Evaluate(t));
    }

    if (t >= 1)
    {
      transform.position = m_moveTo;
      m_moveTime = null;
    }
  }

  private void UpdateMoveRotation()
  {
    float t = (m_currentFaceDuration != 0) ? (Game.RealTime - m_faceTime.Value) / m_currentFaceDuration : 1;
    transform.localRotation = Quaternion.Slerp(m_faceFrom, m_faceTo, t);


    if (t >= 1)
    {
      m_faceTime = null;
      m_moveTime = Game.RealTime;
    }
  }

  private void OnMoveComplete()
  {
    m_state = StateType.Idle;
    if (HasModel)
    {
      m_spiceModel.TriggerEffect("spice_move_complete");
    }
    if (m_moveTarget != null)
    {
      m_moveTarget.OnSpiceArrived(this);
    }
    if (OnSpiceMoved != null)
    {
      OnSpiceMoved(this, m_moveTarget);
    }
    m_moveTarget = null;
  }

  public void Apply(Action a_callback)
  {
    if (DebugMenu_Cheats.SkipSpices)
    {
      Complete = true;
      OnApplyComplete(true, a_callback);
      return;
    }

    if (Repeatable == false)
    {
      Complete = true;
    }

    m_timeStarted = Time.time;

    if (m_actionTask != null)
    {
      m_actionTask.ExecuteAction(agent, blackboard, nestedBlackboards, delegate(bool s) { OnApplyComplete(s, a_callback); });
    }
    else
    {
      OnApplyComplete(true, a_callback);
    }
  }

  private void OnApplyComplete(bool a_success, Action a_callback)
  {
    if (Complete && m_toppleOnComplete)
    {
      Topple(Map.Instance.PlayerCounter.transform, a_callback);
    }
    else
    {
      EndApply(a_callback);
    }
  }

  public void Topple(Transform a_from, Action a_callback)
  {
    if (HasModel)
    {
      Rigidbody rb = m_spiceModel.Model.GetComponent<Rigidbody>();
      rb.isKinematic = false;
      Vector3 pos = rb.transform.position;
      Transform force = m_spiceModel.Model.FindAttachNode("force");
      if (force != null)
      {
        pos = force.position;
      }
      Vector3 dir = rb.transform.position - a_from.position;
      dir.y = 0;
      dir.Normalize();
      rb.AddForceAtPosition(dir * m_toppleForce, pos, ForceMode.Impulse);

      StartCoroutine(WaitForTopple(a_callback));
    }
    else
    {
      EndApply(a_callback);
    }
  }

  private IEnumerator WaitForTopple(Action a_callback)
  {
    yield return new WaitForSeconds(m_toppleDuration);

    EndApply(a_callback);
  }

  private void EndApply(Action a_callback)
  {
    EventManager.Trigger<CardEventOnSpiceApplied>(Agent.Make(this), delegate (Agent a)
    {
      EndApply_SimpleEvent(a_callback);
    });
  }

  private void EndApply_SimpleEvent(Action a_callback)
  {
    EventManager.Trigger<SimpleEventOnSpiceApplied>(Agent.Make(this), delegate (Agent a)
    {
      EndApply_Complete(a_callback);
    });
  }

  private void EndApply_Complete(Action a_callback)
  {
    if (Complete)
    {
      Destroy("spice_complete");
    }

    if (a_callback != null) { a_callback(); }
  }

  public void Destroy(string a_effect = "spice_destroyed")
  {
    UnsubscribeEventListeners();

    m_slot.RemoveSpice(this);

    if (HasModel && !string.IsNullOrEmpty(a_effect))
    {
      m_spiceModel.TriggerEffect(a_effect);
    }

    Destroy(gameObject);
  }

  public void InitBB()
  {
    blackboard = gameObject.GetComponent<Blackboard>();
    if (blackboard == null)
    {
      blackboard = gameObject.AddComponent<Blackboard>();
    }
  }

  public void SetRarity(CardRarity a_rarity)
  {
    if (m_rarity != a_rarity)
    {
      CardRarity last = m_rarity;
      m_rarity = a_rarity;
      UpdateRarityEffects(last);
    }
  }

  private void UpdateRarityEffects(CardRarity a_lastRarity)
  {
    if (HasModel)
    {
      m_spiceModel.TriggerEffect(a_lastRarity.ToString().ToLower() + "_stop");

      m_spiceModel.TriggerEffect(m_rarity.ToString().ToLower() + "_start");
    }
  }

  public void SubscribeEventListeners()
  {
    // Set up the event listeners.
    foreach (EventListener eventListener in m_eventListeners)
    {
      eventListener.Init();

      EventManager.Instance.Subscribe(eventListener);
    }
  }

  public void UnsubscribeEventListeners()
  {
    foreach (EventListener eventListener in m_eventListeners)
    {
      EventManager.Unsubscribe(eventListener);
    }
  }

  private int m_hideCounter = 0;

  public void Show()
  {
    if (m_hideCounter > 0)
    {
      --m_hideCounter;
      if (m_hideCounter == 0)
      {
        if (m_spiceModel != null)
        {
          m_spiceModel.gameObject.SetActive( true);
          m_spiceModel.Spawn();
        }
      }
    }
  }

  public void Hide()
  {
    if (m_hideCounter == 0)
    {
      if (m_spiceModel != null && m_spiceModel.isActiveAndEnabled)
      {
        DoHideSpice();
      }

      if (m_spiceModel != null)
      {
        m_spiceModel.gameObject.SetActive(false);
      }
    }
    ++m_hideCounter;
  }

  public void ExecuteSecondaryAction(Action a_callback)
  {
    if (m_secondaryActionTask != null)
    {
      m_secondaryActionTask.ExecuteAction(agent, blackboard, nestedBlackboards, delegate(bool s) { OnSecondaryActionComplete(a_callback); });
    }
    else
    {
      OnSecondaryActionComplete(a_callback);
    }
  }

  private void OnSecondaryActionComplete(Action a_callback)
  {
    if (a_callback != null) { a_callback(); }
  }

  public void PlayRevealAnimation(CardManager.CardFlipData a_revealData)
  {
    // Save off the position.
    Vector3 initialPos = transform.localPosition;

    // Raise the Spice
    Vector3 targetPos = transform.localPosition - a_revealData.LiftHeight;
    Go.to(transform, a_revealData.UpTime, new GoTweenConfig().localPosition(targetPos).setEaseType(a_revealData.UpEase));
    Go.to(transform, a_revealData.DownTime, new GoTweenConfig().localPosition(initialPos).setEaseType(a_revealData.DownEase).setDelay(a_revealData.DownDelay));
  }

  private void DoHideSpice()
  {
    if (HasModel)
    {
      m_spiceModel.TriggerEffect("spice_destroyed");
    }
  }

  private void DoShowSpice()
  {
    if (HasModel)
    {
      m_spiceModel.TriggerEffect("spawn");
    }
  }

  /************************************************************
   ITaskSystem 
   ************************************************************/
  public Agent agent { get { return Agent.Make(this); } }
  public IBlackboard blackboard { get { return _blackboard; } set { if (object.ReferenceEquals(_blackboard, value)) { return; } _blackboard = ( Blackboard )value; } }
  public List<IBlackboard> nestedBlackboards { get { return null; } }
  public float elapsedTime { get { return UnityEngine.Time.time - m_timeStarted; } }
  public UnityEngine.Object baseObject { get { return this; } }

  public void SendTaskOwnerDefaults()
  {
    foreach (var task in Tasks) { task.SetOwnerSystem(this); }
  }

  public void SendEvent( EventData eventData)
  {
    if (eventData == null)
    {
      return;
    }

    Agent o = agent;

    if (!o.IsNull)
    {
      agent.gameObject.SendMessage("OnCustomEvent", eventData, SendMessageOptions.DontRequireReceiver);
    }
  }

  /************************************************************
   ICardProcessorOwner 
   ************************************************************/
  public CardProcessor CardProcessor { get { return m_cardProcessor; } }

  /************************************************************
   ITaskHolder 
   ************************************************************/
  public IEnumerable<Task> Tasks
  {
    get
    {
      if (m_actionTask != null)
      {
        yield return m_actionTask;
        foreach (Task task in Task.GetTasks(m_actionTask))
        {
          yield return task;
        }
      }
      if (m_secondaryActionTask != null)
      {
        yield return m_secondaryActionTask;
        foreach (Task task in Task.GetTasks(m_secondaryActionTask))
        {
          yield return task;
        }
      }
    }
  }

  public IEnumerable<ITaskHolder> GetTaskHolders()
  {
    for (int i = 0; i < m_eventListeners.Count; ++i)
    {
      EventListener eventListener = m_eventListeners[i];

      if (eventListener != null)
      {
        yield return eventListener;
      }
    }
  }

  /************************************************************
   ITaskHolderProxy 
   ************************************************************/
  public IEnumerable<ITaskHolderProxy> GetTaskHolderProxies()
  {
    yield break;
  }

  /************************************************************
   ISerializationCallbackReceiver 
   ************************************************************/
  public void OnBeforeSerialize()
  {

  }

  public void OnAfterDeserialize()
  {
#if !UNITY_EDITOR
        if (JSONSerializer.RuntimeOptimisations && GetInstanceID() > 0) { return; }
#endif

    if (!string.IsNullOrEmpty(m_actionTaskString))
    {
      m_actionTask = JSONSerializer.Deserialize<ActionTask>(m_actionTaskString);
    }

    if (!string.IsNullOrEmpty(m_secondaryActionTaskString))
    {
      m_secondaryActionTask = JSONSerializer.Deserialize<ActionTask>(m_secondaryActionTaskString);
    }
  }

  /************************************************************
   IAsset 
   ************************************************************/
  public string AssetId { get { return this.m_id; } }
  public string AssetGuid { get { return this.m_assetGuid; } }
}
