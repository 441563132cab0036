/*
 * Turns animator parameters and external calls into effects that depend on the ground under the
 * character. StaticInit builds the shared event definitions and area bit masks once. Each Update
 * polls the animator, and when a parameter rises from below zero to zero or more, ProcessEffect
 * samples the surface at the event's attach node. TriggerEffect then fires prefix+state+suffix and
 * prefix+type+suffix effects from the chosen EffectSet. GetSurface tries a water-layer raycast
 * first; otherwise it maps the NavMesh area under the point to a type and state, adjusted by the
 * current environment state. Update also tracks the surface under the transform and fires the
 * configured OnExit and OnEnter effects when its type changes.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using System.Linq;

/*! @brief SurfaceEffects allows you to trigger effects based on the surface a character is on.
 *
 * SurfaceEffects works by reading the character's animation to detect events.  Any events onto
 * which the SurfaceEffects are currently hooked will result in a surface detection for the
 * relevant character's location and the appropriate effect being triggered.
 */
public class SurfaceEffects : MonoBehaviour, ISurfaceEffects
{
  #region Nested Types

  /// <summary>
  /// Inspector entry pairing a surface type string, as returned by GetSurface, with effect names
  /// fired when the tracked surface type changes to or from it; Update uses the first entry whose
  /// SurfaceType matches.
  /// </summary>
  [System.Serializable]
  public class SurfaceEvent
  {
    public string                 SurfaceType;
    public string                 OnEnter;
    public string                 OnExit;
  }

  #endregion //Nested Types

  /// <summary>
  /// Environment wetness must be strictly above this for GetSurface to report a wet surface.
  /// </summary>
  private const float WetnessThreshold = 0.25f;
  /// <summary>
  /// A puddle area keeps its puddle flag only while the environment water level is strictly above
  /// this, so a level of exactly 0 clears it.
  /// </summary>
  private const float WaterLevelThreshold = 0.0f;

  [SerializeField]
  private SurfaceEvent[]      m_surfaceEvents;

  /// <summary>
  /// When true, the IsCulled setter always stores false, so footsteps keep being polled.
  /// </summary>
  [SerializeField]
  private bool m_ignoreCulling = false;
  ////////////////////////////////////////////////////////////////
  // Data Declarations

  public class EventDefinition
  {
    /*! @brief Constructor
     *  @param a_name - name of the event.
     *  @param a_node - the attach node at which the surface is sampled.
     *  @param a_effectPrefix - the prefix for the effect that should be emitted when this event is triggered.
     *  @param a_effectSuffix - the suffix for the effect that should be emitted when this event is triggered.
     *  @param a_eventSource - the source whose effect set is used for this event.
     *  @return None
     */
    public EventDefinition(string a_name, string a_node, string a_effectPrefix, string a_effectSuffix, EventSource a_eventSource)
    {
      m_name = a_name;
      m_node = a_node;
      m_effectPrefix = a_effectPrefix;
      m_effectSuffix = a_effectSuffix;
      // ProcessEffect reads the animator float parameter with this hash, so the parameter must
      // carry the event's exact name.
      m_id = Animator.StringToHash(m_name);
      m_eventSource = a_eventSource;
    }

    //-------------------------------------------------

    public string Name { get { return m_name; } }
    /// <summary>
    /// Empty for every built-in definition except the two footsteps; the value goes unchanged to
    /// Model.FindAttachNode.
    /// </summary>
    public string Node { get { return m_node; } }
    public string EffectPrefix { get { return m_effectPrefix; } }
    public string EffectSuffix { get { return m_effectSuffix; } }
    public int Id { get { return m_id; } }

    public EventSource EventSource { get { return m_eventSource; } }

    private string m_name = null;
    private string m_node = null;
    private string m_effectPrefix = null;
    private string m_effectSuffix = null;
    private int m_id = 0;

    private EventSource m_eventSource = EventSource.Default;
  }

  public enum EventSource
  {
    Default,
    Weapon,
  }

  /// <summary>
  /// GetSurface reports at most one state per surface, choosing Snow over Puddle over Wet.
  /// </summary>
  public enum SurfaceState
  {
    Default,
    Wet,
    Puddle,
    Snow,
  }

  /// <summary>
  /// GetSurface's result: for water, Position and Normal come from the raycast hit; otherwise
  /// Position is the NavMesh point (or the query point on a miss) and Normal is straight up.
  /// </summary>
  public struct Surface
  {
    public Vector3 Position;
    public Vector3 Normal;
    public string Type;
    public SurfaceState State;
  }

  public bool IgnoreCulling
  {
    get
    {
      return m_ignoreCulling;
    }
  }

  private bool m_isCulled = false;
  public bool IsCulled
  {
    get
    {
      return m_isCulled;
    }
    set
    {
      // Culling only suppresses the two footstep events in Update.
      m_isCulled = value && !m_ignoreCulling;
    }
  }
  ////////////////////////////////////////////////////////////////
  // Helpers

  private Animator Animator
  {
    // Resolved through the controller's model on every access; Update null-checks it before use.
    get { return m_controller.Model.Animator; }
  }

  ////////////////////////////////////////////////////////////////

  private static EventDefinition m_footstepBackLeftDefinition;
  private static EventDefinition m_footstepBackRightDefinition;
  private static EventDefinition m_jumpDefinition;
  private static EventDefinition m_bodyFallDefinition;
  private static EventDefinition m_softBodyFallDefinition;

  private static EventDefinition m_moveStartDefinition;
  private static EventDefinition m_moveStopDefinition;
  private static EventDefinition m_moveTurnDefinition;

  private static EventDefinition m_rollDefinition;
  private static EventDefinition m_landDefinition;

  private static EventDefinition m_weaponImpactDefinition;

  private Controller m_controller;
  private UnityEngine.AI.NavMeshAgent m_navMeshAgent;

  private List<CollisionSurfaceEffect> m_collisionSurfaceEffects = new List<CollisionSurfaceEffect>();

  /// <summary>
  /// Surface type from the previous Update. It starts null and is reset to null whenever the
  /// animator is invalid, so the next valid frame counts as a change and fires OnEnter for the
  /// current type.
  /// </summary>
  private string m_lastSurfaceType;

  /// <summary>
  /// Last value read from each animator parameter. These start at 0, so an event cannot fire until
  /// its parameter has been read below zero once.
  /// </summary>
  private float m_footstepBackLeft;
  private float m_footstepBackRight;
  private float m_jump;
  private float m_bodyFall;
  private float m_softBodyFall;
  private float m_moveStart;
  private float m_moveStop;
  private float m_moveTurn;
  private float m_roll;
  private float m_land;
  private float m_weaponImpact;

  /// <summary>
  /// Guards StaticInit so definitions and masks are built only once; until then every definition is
  /// null and every mask is 0.
  /// </summary>
  private static bool m_staticInit = false;
  private static int m_waterMask = 0;
  private static int m_sandNavLayerMask = 0;
  private static int m_tileNavLayerMask = 0;
  private static int m_dirtNavLayerMask = 0;
  private static int m_woodNavLayerMask = 0;
  private static int m_rockNavLayerMask = 0;
  private static int m_grassNavLayerMask = 0;
  private static int m_metalNavLayerMask = 0;
  private static int m_puddle_sandNavLayerMask = 0;
  private static int m_puddle_tileNavLayerMask = 0;
  private static int m_puddle_dirtNavLayerMask = 0;
  private static int m_puddle_woodNavLayerMask = 0;
  private static int m_puddle_rockNavLayerMask = 0;
  private static int m_puddle_grassNavLayerMask = 0;
  private static int m_puddle_metalNavLayerMask = 0;
  private static int m_snow_sandNavLayerMask = 0;
  private static int m_snow_tileNavLayerMask = 0;
  private static int m_snow_dirtNavLayerMask = 0;
  private static int m_snow_woodNavLayerMask = 0;
  private static int m_snow_rockNavLayerMask = 0;
  private static int m_snow_grassNavLayerMask = 0;
  private static int m_snow_metalNavLayerMask = 0;

  //////////////////////////////////////////////////////////////////////
  public EffectSet EffectSet
  {
    get
    {
      return m_controller.EffectSet;
    }
  }

  public Model Model
  {
    get
    {
      return m_controller.Model;
    }
  }

  /// <summary>List of effects that will be triggered in the case of a collision.</summary>
  public List<CollisionSurfaceEffect> CollisionSurfaceEffects
  {
    get
    {
      return m_collisionSurfaceEffects;
    }
  }

  /// <summary>
  /// Fires an event by name from outside the animator poll. A null position samples at the
  /// definition's attach node, and unknown names do nothing. Only a PlayerController uses the
  /// definition's event source; any other controller always uses its own effect set.
  /// </summary>
  public void Trigger(string a_event, Vector3? a_position)
  {
    var eventDefinition = GetEventDefinition(a_event);

    if (eventDefinition != null)
    {
      var position = a_position == null ? this.Model.FindAttachNode(eventDefinition.Node).position : a_position.Value;
      var surface = GetSurface(position, m_navMeshAgent.areaMask);

      EffectSet effectSet = m_controller is PlayerController ? GetEffectSet(eventDefinition.EventSource) : this.EffectSet;
      TriggerEffect(effectSet, this.Model, surface, eventDefinition.EffectPrefix, eventDefinition.EffectSuffix);
    }
  }

  private void Awake()
  {
    // Every instance calls this, but only the first call does any work, so the static definitions
    // are ready before Update reads them.
    StaticInit();

    m_controller = GetComponent<Controller>();
    m_navMeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
  }

  private void OnEnable()
  {
    EffectManager manager = EffectManager.Instance;
    if (manager)
    {
      manager.Add(this);
    }
  }

  private void OnDisable()
  {
    EffectManager manager = EffectManager.Instance;
    if (manager)
    {
      manager.Remove(this);
    }
  }

  private void Update()
  {
    Animator animator = Animator;
    // When the animator is missing or disabled, no animation events are polled, and the surface
    // block below treats the character as having left its surface.
    bool animatorValid = !ReferenceEquals(animator, null) && animator.enabled;
    if (animatorValid)
    {
      // While culled, the footstep values are not refreshed. A footstep can therefore fire on the
      // first unculled frame if its stored value was below zero.
      if (!m_isCulled)
      {
        ProcessEffect(animator, m_footstepBackLeftDefinition, ref m_footstepBackLeft);
        ProcessEffect(animator, m_footstepBackRightDefinition, ref m_footstepBackRight);
      }

      ProcessEffect(animator, m_jumpDefinition, ref m_jump);
      ProcessEffect(animator, m_bodyFallDefinition, ref m_bodyFall);
      ProcessEffect(animator, m_softBodyFallDefinition, ref m_softBodyFall);

      ProcessEffect(animator, m_moveStartDefinition, ref m_moveStart);
      ProcessEffect(animator, m_moveStopDefinition, ref m_moveStop);
      ProcessEffect(animator, m_moveTurnDefinition, ref m_moveTurn);

      ProcessEffect(animator, m_rollDefinition, ref m_roll);
      ProcessEffect(animator, m_landDefinition, ref m_land);

      // weapon_impact is polled only for a PlayerController, because its Weapon source reads the
      // player's inventory weapon.
      PlayerController playerController = m_controller as PlayerController;
      if (!ReferenceEquals(playerController, null))
      {
        ProcessEffect(animator, m_weaponImpactDefinition, ref m_weaponImpact);
      }
    }

    // Enter and exit effects are only processed when SurfaceEvent entries are configured.
    if (m_surfaceEvents.Length > 0)
    {
      if (animatorValid)
      {
        // Sampled at the transform position rather than at an attach node.
        Surface surface = SurfaceEffects.GetSurface(this.transform.position, m_navMeshAgent.areaMask);
        string type = surface.Type;

        if (type != m_lastSurfaceType)
        {
          EffectSet effectSet = this.EffectSet;
          Model model = Model;

          // The exit entry is looked up with the old type before m_lastSurfaceType is overwritten,
          // and the enter entry afterwards with the new one. For example, moving from dirt to
          // grass fires dirt's OnExit, then grass's OnEnter.
          var exitEvent = m_surfaceEvents.FirstOrDefault(s => m_lastSurfaceType == s.SurfaceType);

          if (exitEvent != null)
          {
            effectSet.Trigger(exitEvent.OnExit, model);
          }

          m_lastSurfaceType = type;

          var enterEvent = m_surfaceEvents.FirstOrDefault(s => m_lastSurfaceType == s.SurfaceType);

          if (enterEvent != null)
          {
            effectSet.Trigger(enterEvent.OnEnter, model);
          }
        }
      }
      else
      {
        // With no valid animator, the current type's OnExit fires and the type is reset to null,
        // so a later valid frame fires OnEnter again.
        EffectSet effectSet = this.EffectSet;
        Model model = Model;
        
        var exitEvent = m_surfaceEvents.FirstOrDefault(s => m_lastSurfaceType == s.SurfaceType);
        
        if (exitEvent != null)
        {
          effectSet.Trigger(exitEvent.OnExit, model);
        }

        m_lastSurfaceType = null;
      }
    }
  }

  /// <summary>
  /// Fires on a rising edge: the parameter must go from below zero to zero or above. For example,
  /// readings of -1, 0.5, 0.8, -1, 0 fire on the second and fifth frames only. The new value is
  /// stored whether or not anything fired.
  /// </summary>
  private void ProcessEffect(Animator a_animator, EventDefinition a_eventDefinition, ref float a_effectValue)
  {
    float newEffectValue = a_animator.GetFloat(a_eventDefinition.Id);
    if (newEffectValue >= 0 && a_effectValue < 0
    )
    {
      EffectSet effectSet = GetEffectSet(a_eventDefinition.EventSource);

      Model model = this.Model;
      Transform attachNode = model.FindAttachNode(a_eventDefinition.Node);

      // The agent's own area mask limits the NavMesh sample to areas that agent can use.
      Surface surface = GetSurface(attachNode.position, m_navMeshAgent.areaMask);

      TriggerEffect(effectSet, model, surface, a_eventDefinition.EffectPrefix, a_eventDefinition.EffectSuffix);
    }

    a_effectValue = newEffectValue;
  }

  /// <summary>
  /// The Weapon case casts the controller to PlayerController; Trigger and Update reach that case
  /// only when the controller is one.
  /// </summary>
  private EffectSet GetEffectSet(EventSource a_eventSource)
  {
    switch (a_eventSource)
    {
      case EventSource.Default:
        return m_controller.EffectSet;

      case EventSource.Weapon:
        return (m_controller as PlayerController).Inventory.Weapon.EffectSet;

      default:
        throw new System.NotSupportedException();
    }
  }

  /*! @brief Perform global initialization.
   *  @return None.
   *
   *  This should be called before using any other functionality in this class.
   */
  public static void StaticInit()
  {
    if (!m_staticInit)
    {
      m_staticInit = true;

      m_footstepBackLeftDefinition = new EventDefinition("footstep_backleft", "foot_l", "footstep_", "_backleft", EventSource.Default);
      m_footstepBackRightDefinition = new EventDefinition("footstep_backright", "foot_r", "footstep_", "_backright", EventSource.Default);
      m_jumpDefinition = new EventDefinition("jump", string.Empty, "jump_", string.Empty, EventSource.Default);
      m_bodyFallDefinition = new EventDefinition("bodyfall", string.Empty, "bodyfall_", string.Empty, EventSource.Default);
      m_softBodyFallDefinition = new EventDefinition("softbodyfall", string.Empty, "softbodyfall_", string.Empty, EventSource.Default);

      m_moveStartDefinition = new EventDefinition("move_start", string.Empty, "move_start_", string.Empty, EventSource.Default);
      m_moveStopDefinition = new EventDefinition("move_stop", string.Empty, "move_stop_", string.Empty, EventSource.Default);
      m_moveTurnDefinition = new EventDefinition("move_turn", string.Empty, "move_turn_", string.Empty, EventSource.Default);

      m_rollDefinition = new EventDefinition("roll", string.Empty, "roll_", string.Empty, EventSource.Default);
      m_landDefinition = new EventDefinition("land", string.Empty, "land_", string.Empty, EventSource.Default);

      m_weaponImpactDefinition = new EventDefinition("weapon_impact", string.Empty, "weapon_impact_", string.Empty, EventSource.Weapon);

      // Each mask holds the single bit for the named layer or area index; GetSurface tests the
      // sampled NavMesh hit mask against them.
      m_waterMask = 1 << LayerMask.NameToLayer("Water");
      m_sandNavLayerMask = 1 << NavMesh.GetAreaFromName("sand");
      m_tileNavLayerMask = 1 << NavMesh.GetAreaFromName("tile");
      m_dirtNavLayerMask = 1 << NavMesh.GetAreaFromName("dirt");
      m_woodNavLayerMask = 1 << NavMesh.GetAreaFromName("wood");
      m_rockNavLayerMask = 1 << NavMesh.GetAreaFromName("rock");
      m_grassNavLayerMask = 1 << NavMesh.GetAreaFromName("grass");
      m_metalNavLayerMask = 1 << NavMesh.GetAreaFromName("metal");
      m_puddle_sandNavLayerMask = 1 << NavMesh.GetAreaFromName("puddle_sand");
      m_puddle_tileNavLayerMask = 1 << NavMesh.GetAreaFromName("puddle_tile");
      m_puddle_dirtNavLayerMask = 1 << NavMesh.GetAreaFromName("puddle_dirt");
      m_puddle_woodNavLayerMask = 1 << NavMesh.GetAreaFromName("puddle_wood");
      m_puddle_rockNavLayerMask = 1 << NavMesh.GetAreaFromName("puddle_rock");
      m_puddle_grassNavLayerMask = 1 << NavMesh.GetAreaFromName("puddle_grass");
      m_puddle_metalNavLayerMask = 1 << NavMesh.GetAreaFromName("puddle_metal");
      m_snow_sandNavLayerMask = 1 << NavMesh.GetAreaFromName("snow_sand");
      m_snow_tileNavLayerMask = 1 << NavMesh.GetAreaFromName("snow_tile");
      m_snow_dirtNavLayerMask = 1 << NavMesh.GetAreaFromName("snow_dirt");
      m_snow_woodNavLayerMask = 1 << NavMesh.GetAreaFromName("snow_wood");
      m_snow_rockNavLayerMask = 1 << NavMesh.GetAreaFromName("snow_rock");
      m_snow_grassNavLayerMask = 1 << NavMesh.GetAreaFromName("snow_grass");
      m_snow_metalNavLayerMask = 1 << NavMesh.GetAreaFromName("snow_metal");
    }
  }

  /// <summary>
  /// Maps an event name to its shared definition; returns null for unknown names and before
  /// StaticInit has run.
  /// </summary>
  public static EventDefinition GetEventDefinition(string a_event)
  {
    switch (a_event)
    {
      case "footstep_backleft": return m_footstepBackLeftDefinition;
      case "footstep_backright": return m_footstepBackRightDefinition;
      case "jump": return m_jumpDefinition;
      case "bodyfall": return m_bodyFallDefinition;
      case "softbodyfall": return m_softBodyFallDefinition;
      case "move_start": return m_moveStartDefinition;
      case "move_stop": return m_moveStopDefinition;
      case "move_turn": return m_moveTurnDefinition;
      case "roll": return m_rollDefinition;
      case "land": return m_landDefinition;
      case "weapon_impact": return m_weaponImpactDefinition;
    }

    return null;
  }

  /// <summary>
  /// Builds prefix + type + suffix, so footstep_ + grass + _backleft gives footstep_grass_backleft;
  /// returns empty when the surface has no type. The surface state plays no part here.
  /// </summary>
  public static string GetMainEffectEvent(Surface a_surface, EventDefinition a_eventDefinition)
  {
    if (!string.IsNullOrEmpty(a_surface.Type))
    {
      return a_eventDefinition.EffectPrefix + a_surface.Type + a_eventDefinition.EffectSuffix;
    }
    return string.Empty;
  }

  /// <summary>
  /// Nothing fires when the surface type is empty. Otherwise the effect's up axis follows the
  /// surface normal, and its forward axis is the cross product of the model's right axis and that
  /// normal. Any wet, puddle or snow effect fires first, then the plain surface effect; jump_ on
  /// grass in the puddle state fires jump_puddle, then jump_grass.
  /// </summary>
  public static void TriggerEffect(EffectSet a_effectSet, Model a_model, Surface a_surface, string a_effectPrefix, string a_effectSuffix)
  {
    if (!string.IsNullOrEmpty(a_surface.Type))
    {
      Vector3 side = a_model.transform.rotation * Vector3.right;
      Vector3 normal = a_surface.Normal;
      Vector3 forward = Vector3.Cross(side, normal).normalized;

      Vector3 position = a_surface.Position;
      Quaternion rotation = Quaternion.LookRotation(forward, normal);

      EffectContext context = new EffectContext
      {
        Position = position,
        Rotation = rotation,
      };

      string surface = a_surface.Type;

      switch (a_surface.State)
      {
        case SurfaceState.Default:
          break;

        case SurfaceState.Wet:
          a_effectSet.Trigger(a_effectPrefix + "wet" + a_effectSuffix, a_model, context);
          break;

        case SurfaceState.Puddle:
          a_effectSet.Trigger(a_effectPrefix + "puddle" + a_effectSuffix, a_model, context);
          break;

        case SurfaceState.Snow:
          a_effectSet.Trigger(a_effectPrefix + "snow" + a_effectSuffix, a_model, context);
          break;

        default:
          throw new System.NotSupportedException();
      }

      a_effectSet.Trigger(a_effectPrefix + surface + a_effectSuffix, a_model, context);
    }
  }

  /// <summary>
  /// These are exactly the type names GetSurface can return; a new array is built on each call.
  /// </summary>
  public static string[] GetSurfaceTypes()
  {
    string[] surfaceTypes = new string[] { "dirt", "sand", "tile", "wood", "rock", "grass", "metal", "water" };

    return surfaceTypes;
  }

  /// <summary>
  /// Water takes priority: a ray cast down from 1 unit above the point, 1 unit long, on the water
  /// layer returns water in the Default state with the hit normal. Otherwise the NavMesh is sampled
  /// within 1 unit using the given area mask. A miss gives mask 0, which falls through to dirt at
  /// the original position.
  /// </summary>
  public static Surface GetSurface(Vector3 a_position, int a_navMeshAgentAreaMask)
  {
    RaycastHit waterHit;
    if (Physics.Raycast(a_position + Vector3.up, Vector3.down, out waterHit, 1.0f, m_waterMask))
    {
      return new Surface
      {
        Position = waterHit.point, 
        Normal = waterHit.normal, 
        Type = "water",
        State = SurfaceState.Default
      };
    }
    else
    {
      NavMeshHit hit;
      NavMesh.SamplePosition(a_position, out hit, 1.0f, a_navMeshAgentAreaMask);
      int mask = hit.hit ? hit.mask : 0;

      bool wet = false;

      bool puddle = false;

      bool snow = false;

      string type = "dirt";
      // Plain areas are tested before puddle areas, and puddle before snow. The first matching bit
      // wins, and a mask with no known bit stays dirt.
      if ((mask & m_sandNavLayerMask) != 0)           { type = "sand"; }
      else if ((mask & m_tileNavLayerMask) != 0)      { type = "tile"; }
      else if ((mask & m_dirtNavLayerMask) != 0)      { type = "dirt"; }
      else if ((mask & m_woodNavLayerMask) != 0)      { type = "wood"; }
      else if ((mask & m_rockNavLayerMask) != 0)      { type = "rock"; }
      else if ((mask & m_grassNavLayerMask) != 0)     { type = "grass"; }
      else if ((mask & m_metalNavLayerMask) != 0)     { type = "metal"; }
      else if ((mask & m_puddle_sandNavLayerMask) != 0)   { type = "sand"; puddle = true; }
      else if ((mask & m_puddle_tileNavLayerMask) != 0)   { type = "tile"; puddle = true; }
      else if ((mask & m_puddle_dirtNavLayerMask) != 0)   { type = "dirt"; puddle = true; }
      else if ((mask & m_puddle_woodNavLayerMask) != 0)   { type = "wood"; puddle = true; }
      else if ((mask & m_puddle_rockNavLayerMask) != 0)   { type = "rock"; puddle = true; }
      else if ((mask & m_puddle_grassNavLayerMask) != 0)  { type = "grass"; puddle = true; }
      else if ((mask & m_puddle_metalNavLayerMask) != 0)  { type = "metal"; puddle = true; }
      else if ((mask & m_snow_sandNavLayerMask) != 0)     { type = "sand"; snow = true; }
      else if ((mask & m_snow_tileNavLayerMask) != 0)     { type = "tile"; snow = true; }
      else if ((mask & m_snow_dirtNavLayerMask) != 0)     { type = "dirt"; snow = true; }
      else if ((mask & m_snow_woodNavLayerMask) != 0)     { type = "wood"; snow = true; }
      else if ((mask & m_snow_rockNavLayerMask) != 0)     { type = "rock"; snow = true; }
      else if ((mask & m_snow_grassNavLayerMask) != 0)    { type = "grass"; snow = true; }
      else if ((mask & m_snow_metalNavLayerMask) != 0)    { type = "metal"; snow = true; }

      // The environment state then adjusts the flags. Wetness above the threshold marks any
      // surface wet, a puddle area stays a puddle only while the water level is above zero, and a
      // remaining puddle turns to snow when snow is enabled. Without a manager or current state,
      // the area's puddle and snow flags stand and wet stays false.
      Fentera.EnvironmentalStates.EnvironmentStateManager manager = Fentera.EnvironmentalStates.EnvironmentStateManager.Instance;
      if (manager && manager.CurrentState)
      {
        Fentera.EnvironmentalStates.EnvironmentState state = manager.CurrentState;

        wet = wet || state.Wetness > WetnessThreshold;
        puddle = puddle && state.WaterLevel > WaterLevelThreshold;
        snow = snow || (puddle && state.EnableSnow);
      }

      Vector3 position = hit.hit ? hit.position : a_position;
      // Non-water surfaces always report straight up, so TriggerEffect orients their effects level
      // with the model's facing.
      Vector3 normal = new Vector3(0, 1, 0);

      var surfaceState = SurfaceState.Default;
      if (snow)     { surfaceState = SurfaceState.Snow;   }
      else if (puddle)   { surfaceState = SurfaceState.Puddle; }
      else if (wet)     { surfaceState = SurfaceState.Wet;    }


      return new Surface
      {
        Position = position, 
        Normal = normal, 
        Type = type,
        State = surfaceState
      };
    }
  }

  /// <summary>
  /// Looks the area index up by name on each call and tests that bit in a_mask.
  /// </summary>
  private static bool CheckNavMeshLayer(int a_mask, string a_layerName)
  {
    int areaMask = NavMesh.GetAreaFromName(a_layerName);
    return ((a_mask & (1 << areaMask)) != 0);
  }
}
