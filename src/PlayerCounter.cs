/*
 * Moves the player's token between map slots. It also keeps per-level, per-dungeon and false-step
 * counters, and runs the chain of steps that follows each travel. TravelTo starts the move, counts
 * a step and raises the travel event. From that event's callback, fuel may be spent through the
 * companion step, eating or starving, then poison, each passed on by callback. Update plays the
 * move animation. Once the chain sets PostTravelling, Update raises the travel-end event and
 * returns to Idle, where OnMoveComplete or the move callback runs. The visible weapon model
 * follows the equipped weapon's handedness.
 */
using System.Collections;
using Fentera.Data;
using UnityEngine;

public class PlayerCounter : MonoBehaviour
{
  /// <summary>
  /// A handler receives a continuation and must call it for the stored move callback to run.
  /// </summary>
  public delegate void MoveDelegate(System.Action a_callback);
  public delegate bool OnConsumeFuelInterceptHandler(int a_stepCount);

  public enum StateType
  {
    Idle,
    Moving,
    Travelling,
    PostTravelling,
    Completing
  }

  [System.Serializable]
  public struct GenderCounterPrefab
  {
    public PlayerGender Gender;
    public PlayerCounter Counter;
  }

  [SerializeField]
  private Model m_model;

  [SerializeField]
  private EffectSet m_effectSet;

  [SerializeField]
  private PlayerGender m_playerGender;

  [SerializeField]
  private float
    m_moveDuration = 0.5f,
    m_faceDuration = 0.5f,
    m_height = 0.5f;

  [SerializeField]
  private GameObject
    m_swordShieldModel,
    m_twoHandedModel,
    m_dualWieldModel;

  public MoveDelegate OnMoveComplete;

  private int m_levelMoveCounter;
  private int m_dungeonMoveCounter;
  /// <summary>
  /// Counts player-initiated steps since the last wrap; while it is non-zero, a travel does not
  /// spend fuel.
  /// </summary>
  private int m_falseStepCounter;
  private int m_falseSteps;

  private MapLayoutSlot m_currentSlot;
  private float? m_faceTime;
  private Quaternion m_faceFrom;
  private Quaternion m_faceTo;

  private Vector3 m_moveFrom;
  private Vector3 m_moveTo;
  /// <summary>
  /// Start time of the current move in Game.RealTime; it is null when no move is playing.
  /// </summary>
  private float? m_moveTime;
  private float m_currentMoveDuration;
  private System.Action m_moveCallback;

  private StateType m_state = StateType.Idle;

  private GameObject m_currentModel;
  private Handedness m_currentHandedness;

  public int LevelMoveCounter { get { return m_levelMoveCounter; } }
  public int DungeonMoveCounter { get { return m_dungeonMoveCounter; } }
  public MapLayoutSlot CurrentSlot { get { return m_currentSlot; } }
  /// <summary>
  /// During a turn this reports the target rotation, not the current one.
  /// </summary>
  public Quaternion Facing { get { return m_faceTime != null ? m_faceTo : transform.rotation; } }
  public PlayerGender Gender { get { return m_playerGender; } }

  public int FalseStepCounter { get { return m_falseStepCounter; } }
  public int FalseSteps
  {
    get { return m_falseSteps; }
    set
    {
      m_falseSteps = value;

      //If for any reason the config changes, reset counter.
      if (m_falseSteps == 0)
      {
        m_falseStepCounter = 0;
      }
    }
  }

  private void Start()
  {
    m_model.Init(null, null);

    if (m_effectSet != null)
    {
      m_effectSet.Init();
    }

    InitHandedness();
  }

  private void OnEnable()
  {
    Inventory.OnEquip += OnEquip;
    Map.Instance.SelectableGroup.OnChildHoveredEvent += OnMapSelect;

    // Equip events are missed while disabled, since the handlers are unsubscribed, so the model is
    // re-synced here.
    InitHandedness();
  }

  private void OnDisable()
  {
    Inventory.OnEquip -= OnEquip;
    Map.Instance.SelectableGroup.OnChildHoveredEvent -= OnMapSelect;
  }

  private void Update()
  {
    if (m_faceTime != null)
    {
      // Turns use Time.time while moves use Game.RealTime, so the two animations run on different
      // clocks.
      float _ft = Mathf.Clamp01((Time.time - (float)m_faceTime) / m_faceDuration);
      transform.rotation = Quaternion.Slerp(m_faceFrom, m_faceTo, _ft);

      if (_ft >= 1f)
      {
        m_faceTime = null;
      }
    }

    if (m_moveTime != null)
    {
      float _mt = 1f;

      // A zero duration skips the animation: _mt stays 1 and the token jumps straight to the
      // target.
      if (m_currentMoveDuration > 0f)
      {
        _mt = Mathf.Clamp01((float)(Game.RealTime - m_moveTime) / m_currentMoveDuration);
        // The first sine eases out along the path and the second adds an arc. At _mt 0.5 the token
        // is about 71% of the way along and m_height above the line.
        transform.position = Vector3.Lerp(m_moveFrom, m_moveTo, Mathf.Sin(_mt * Mathf.PI * 0.5f));
        transform.position += Vector3.up * (m_height * Mathf.Sin(_mt * Mathf.PI));
      }

      if (_mt >= 1f)
      {
        transform.position = m_moveTo;
        m_effectSet.Trigger("MoveFinish", m_model);
        m_moveTime = null;
      }
    }
    else if (m_state == StateType.PostTravelling)
    {
      // Switching to Completing first stops this branch from firing again while the event is
      // handled.
      m_state = StateType.Completing;

      Fentera.EventManager.Trigger<Fentera.SimpleEventOnTravelEnd>((a) =>
      {
        ReturnToIdle();
      });
    }
    else if (m_state == StateType.Moving)
    {
      // A plain MoveTo with no travel returns to Idle in the first frame after its animation
      // finishes.
      ReturnToIdle();
    }
  }

  private void InitHandedness()
  {
    if (Player.Instance != null && Player.Instance.InventoryData != null)
    {
      EquipmentCard _equippedWeapon = Inventory.GetEquippedCard(Player.Instance.InventoryData, Equipment.EquipmentType.Weapon);

      if (_equippedWeapon != null)
      {
        // Reuses the equip handler so the starting model matches the equipped weapon.
        OnEquip(_equippedWeapon);
      }
      else
      {
        ChangeHandedness(Handedness.OneHanded);
      }
    }
  }

  private void OnEquip(EquipmentCard a_card)
  {
    if (a_card.EquipmentCategory == Equipment.EquipmentType.Weapon)
    {
      WeaponRef _weapon = a_card.Equipment as WeaponRef;
      if (_weapon != null)
      {
        ChangeHandedness(_weapon.Handedness);
      }
    }
  }

  public void ChangeHandedness(Handedness a_handedness, bool a_force = false)
  {
    // a_force lets an unchanged handedness run again, hiding and re-showing the same model.
    if (a_handedness == m_currentHandedness && !a_force)
    {
      return;
    }

    m_currentHandedness = a_handedness;

    if (m_currentModel != null)
    {
      m_currentModel.gameObject.SetActive(false);
    }

    switch (a_handedness)
    {
      case Handedness.OneHanded:
        {
          m_currentModel = m_swordShieldModel;
        }break;

      case Handedness.DualWielding:
        {
          m_currentModel = m_dualWieldModel;
        }break;

      case Handedness.TwoHanded:
        {
          m_currentModel = m_twoHandedModel;
        }break;

      // Any other handedness falls back to the sword and shield model.
      default:
        {
          m_currentModel = m_swordShieldModel;
        } break;
    }

    // The spawn effect plays only while the model component is active and enabled.
    if (m_model.isActiveAndEnabled)
    {
      m_effectSet.Trigger("spice_spawn", m_model);
    }

    m_currentModel.SetActive(true);
  }

  private void ReturnToIdle()
  {
    m_state = StateType.Idle;

    if (OnMoveComplete != null)
    {
      // The handler decides when OnComplete, and so the move callback, runs.
      OnMoveComplete(OnComplete);
    }
    else
    {
      OnComplete();
    }
  }

  private void OnComplete()
  {
    if (m_moveCallback != null)
    {
      m_moveCallback();
    }
  }

  public void TravelTo(MapLayoutSlot a_slot, bool a_playerInitiated, System.Action a_callback)
  {
    // MoveTo sets Moving and Travel then overrides it with Travelling. Update therefore won't
    // return to Idle until the fuel chain sets PostTravelling.
    MoveTo(a_slot, a_playerInitiated, a_callback, false);
    Travel(a_slot, a_playerInitiated);
  }

  public void MoveTo(MapLayoutSlot a_slot, bool a_playerInitiated, System.Action a_callback, bool a_skipAnimation = false)
  {
    m_currentSlot = a_slot;
    MoveTo(a_slot.transform.position, a_playerInitiated, a_callback, a_skipAnimation);
  }

  public void MoveTo(Vector3 a_position, bool a_playerInitiated, System.Action a_callback, bool a_skipAnimation = false)
  {
    m_state = StateType.Moving;

    m_moveTime = Game.RealTime;
    m_moveFrom = transform.position;
    m_moveTo = a_position;
    m_moveCallback = a_callback;

    float _moveDist = Vector3.Distance(a_position, m_moveFrom);
    // A distance of 0.01 or less, or a_skipAnimation, gives a zero duration and an instant move.
    m_currentMoveDuration = _moveDist > 0.01 && !a_skipAnimation ? m_moveDuration : 0f;

    // Any move the player did not start clears the false-step counter, so the next travel can
    // spend fuel.
    if (!a_playerInitiated)
    {
      m_falseStepCounter = 0;
    }
  }

  private void Travel(MapLayoutSlot a_slot, bool a_playerInitiated)
  {
    m_state = StateType.Travelling;

    // The step is counted before the event, so OnTravel and the fuel chain see the updated
    // counters.
    Step(1, a_playerInitiated);

    Fentera.EventManager.Trigger<Fentera.SimpleEventOnTravel>((a) =>
    {
      OnTravel(a_slot);
    });
  }

  private void OnTravel(MapLayoutSlot a_slot)
  {
    if(Voice.Instance != null && Map.Instance != null && Map.Instance.MapLayout != null)
    {
      if(Map.Instance.MapLayout.IsSlotNextToWall(a_slot))
      {
        Voice.Instance.PostTrigger(Voice.Trigger.WallAdjacent);
      }
    }

    EncounterCard _card = a_slot.TopCard as EncounterCard;

    // Fuel is spent only when no false steps are pending and the card is neither complete nor an
    // already visited repeatable.
    bool _consumesFuel = m_falseStepCounter == 0 && CheckConsumeFuelOnEncounterCard(_card);

    if (_consumesFuel)
    {
      TryConsumeFuel(() =>
      {
        m_state = StateType.PostTravelling;
      }, false);
    }
    else
    {
      // Passing true as the failed flag skips eating and goes straight to poison handling.
      OnConsumeFuelComplete(Player.Instance, true, () =>
      {
        m_state = StateType.PostTravelling;
      });
    }
  }

  private bool CheckConsumeFuelOnEncounterCard(EncounterCard a_card)
  {
    //If the card has been completed we dont consume fuel
    if (a_card.Complete)
    {
      return false;
    }

    //If the card is repeatable, and we've already been, we dont consume fuel
    if (a_card.CanRepeat && a_card.ActivationCount > 0)
    {
      return false;
    }

    return true;
  }

  public void TryConsumeFuel(System.Action a_callback, bool ignoreCompanion = false)
  {
    Player _player = Player.Instance;

    // With no level moves counted, the companion step and eating are both skipped.
    if (m_levelMoveCounter <= 0)
    {
      OnConsumeFuelComplete(_player, true, a_callback);
      return;
    }

    CompanionCard _companion = Player.Instance.CompanionCard;

    if (_companion != null && !ignoreCompanion)
    {
      _companion.Step();
    }

    Fentera.EventManager.Trigger<Fentera.SimpleEventOnAfterPlayerCompanionStep>((a) =>
    {
      AfterPlayerCompanionStep(a_callback);
    });
  }

  private void AfterPlayerCompanionStep(System.Action a_callback)
  {
    Player _player = Player.Instance;

    Challenge _challenge = Challenge.Instance;

    // Eating happens only on every EatRate-th level move. With EatRate 3, moves 3, 6 and 9 eat,
    // while the rest skip eating but still step the companion.
    if ((m_levelMoveCounter % _challenge.EatRate) == 0)
    {
      FloatAgent _fuelAgent = Fentera.EventManager.GetAgent<FloatAgent>();
      _fuelAgent.Set(_challenge.EatAmount);

      // The amount is read back from the agent after the event, so listeners can change it.
      Fentera.EventManager.Trigger<Fentera.CardGroupEventOnConsumeFuel>(NodeCanvas.Framework.Agent.Make(_fuelAgent), (a) =>
      {
        ConsumeFuel(_fuelAgent.Get(), false, _player, a_callback);
      });
    }
    else
    {
      OnConsumeFuelComplete(_player, true, a_callback);
    }
  }

  private void ConsumeFuel(float a_fuel, bool a_failedToEat, Player a_player, System.Action a_callback)
  {
    // Consumes one unit per call. Example: 2.5 spends three units, since 2.5, 1.5 and 0.5 are all
    // above zero. With no fuel left the player starves, the recursion resumes from Starve's
    // callback, and the whole consumption counts as failed.
    if (a_fuel > 0f)
    {
      a_fuel -= 1f;

      if (a_player.Fuel.Get() <= 0)
      {
        a_failedToEat = true;

        a_player.Starve(() => { ConsumeFuel(a_fuel, a_failedToEat, a_player, a_callback); });
      }
      else
      {
        a_player.UseFuel();

        ConsumeFuel(a_fuel, a_failedToEat, a_player, a_callback);
      }
    }
    else
    {
      if (a_failedToEat)
      {
        Fentera.EventManager.Trigger<Fentera.CardGroupEventOnStarvedWhileTravelling>((c) =>
        {
          OnConsumeFuelComplete(a_player, a_failedToEat, a_callback);
        });
      }
      else
      {
        OnConsumeFuelComplete(a_player, a_failedToEat, a_callback);
      }
    }
  }

  private void OnConsumeFuelComplete(Player a_player, bool a_failedToEat, System.Action a_callback)
  {
    // The player eats only when no unit failed and health is below maximum.
    if (!a_failedToEat && a_player.Health.Get() < a_player.MaxHealth.Get())
    {
      a_player.Eat(() =>
      {
        ProcessPoison(a_callback);
      });
    }
    else
    {
      ProcessPoison(a_callback);
    }
  }

  private void ProcessPoison(System.Action a_callback)
  {
    Player _player = Player.Instance;

    // A poisoned player first has the poison counter reduced, then may be poisoned again before
    // the callback runs.
    if (_player.IsPoisoned)
    {
      TryReducePoisonStep(_player, () =>
      {
        TryApplyPoison(_player, a_callback);
      });
    }
    else
    {
      OnTravelComplete(a_callback);
    }
  }

  private void TryReducePoisonStep(Player a_player, System.Action a_callback)
  {
    a_player.ReducePoisonCounter(a_callback);
  }
  
  private void TryApplyPoison(Player a_player, System.Action a_callback)
  {
    a_player.TryPoisonPlayer(() =>
    {
      OnTravelComplete(a_callback);
    });
  }

  private void OnTravelComplete(System.Action a_callback)
  {
    if (a_callback != null)
    {
      a_callback();
    }
  }

  public void OnLevelReset()
  {
    m_levelMoveCounter = 0;
  }

  /// <summary>
  /// Reset the steps taken for this dungeon.
  /// </summary>
  public void OnDungeonReset()
  {
    OnLevelReset();
    m_dungeonMoveCounter = 0;

    // Set through the property so the false-step counter is cleared too.
    FalseSteps = 0;
  }

  private void OnMapSelect(UISelectableGroup a_group, UISelectable a_selectable, bool a_selected)
  {
    if (a_selected && a_selectable != null)
    {
      MapLayoutSlot _slot = a_selectable.GetComponent<MapLayoutSlot>();

      // Turns toward the hovered slot, or toward Vector3.right when there is no current slot.
      if (_slot != null && _slot != m_currentSlot)
      {
        Vector3 _direction = Vector3.right;

        if (m_currentSlot != null)
        {
          _direction = (_slot.transform.position - m_currentSlot.transform.position).normalized;
        }

        Face(_direction);
      }
    }
  }

  public void Face(Vector3 a_direction)
  {
    m_faceTime = Time.time;
    m_faceFrom = transform.rotation;
    // The -90° yaw applied after looking along a_direction is the same offset LoadSlots uses.
    m_faceTo = Quaternion.LookRotation(a_direction) * Quaternion.Euler(0, -90f, 0);
  }

  public void Step(int a_amount, bool a_playerInitiated)
  {
    m_levelMoveCounter += a_amount;
    m_dungeonMoveCounter += a_amount;

    if (a_playerInitiated)
    {
      m_falseStepCounter += a_amount;

      // Example: with m_falseSteps 2, player steps take the counter to 1, 2, then 3, which wraps
      // to 0. So every third player step may spend fuel; with 0, every step may.
      if (m_falseStepCounter > m_falseSteps)
      {
        m_falseStepCounter = 0;
      }
    }
  }

  public void Load(Fentera.Data.MapData a_mapData, MapLayoutSlot a_currentSlot, MapLayoutSlot a_previousSlot)
  {
    m_levelMoveCounter = a_mapData.LevelMoveCounter;
    m_dungeonMoveCounter = a_mapData.DungeonMoveCounter;
    // These fields are set directly, so a saved FalseSteps of 0 keeps the saved counter.
    m_falseSteps = a_mapData.FalseSteps;
    m_falseStepCounter = a_mapData.FalseStepCounter;

    LoadSlots(a_currentSlot, a_previousSlot);
  }

  private void LoadSlots(MapLayoutSlot a_currentSlot, MapLayoutSlot a_previousSlot)
  {
    m_currentSlot = a_currentSlot;

    if (a_previousSlot != null)
    {
      // Rotation changes only when a previous slot gives a direction.
      Vector3 _direction = (a_currentSlot.transform.position - a_previousSlot.transform.position).normalized;
      transform.rotation = Quaternion.LookRotation(_direction) * Quaternion.Euler(0, -90f, 0);
    }
  }

  public void Clone(ref PlayerCounter a_counter)
  {
    a_counter.transform.parent = transform.parent;
    a_counter.transform.position = transform.position;
    a_counter.transform.rotation = transform.rotation;
    a_counter.transform.localScale = transform.localScale;

    a_counter.m_levelMoveCounter = LevelMoveCounter;
    a_counter.m_dungeonMoveCounter = DungeonMoveCounter;
    a_counter.m_falseSteps = FalseSteps;
    a_counter.m_falseStepCounter = FalseStepCounter;

    // Passing null keeps the rotation copied above while setting the current slot.
    a_counter.LoadSlots(m_currentSlot, null);
  }

  public IEnumerator WaitForMove()
  {
    // Yields once per frame until Idle; a callback chain that never completes keeps this waiting.
    while (m_state != StateType.Idle)
    {
      yield return null;
    }
  }

  public void PlayRevealAnimation(CardManager.CardFlipData a_revealData)
  {
    Vector3 _origPos = transform.localPosition;
    Vector3 _dropPos = transform.localPosition + a_revealData.LiftHeight;

    // Both tweens start now. The drop back begins after DownDelay, so lift and drop overlap unless
    // DownDelay is at least UpTime.
    Go.to(transform, a_revealData.UpTime, new GoTweenConfig()
      .localPosition(_dropPos)
      .setEaseType(a_revealData.UpEase));

    Go.to(transform, a_revealData.DownTime, new GoTweenConfig()
      .localPosition(_origPos)
      .setEaseType(a_revealData.DownEase)
      .setDelay(a_revealData.DownDelay));

  }

  public void Show()
  {
    // Only the model is toggled, so this component keeps updating while hidden.
    m_model.gameObject.SetActive(true);
  }

  public void Hide()
  {
    m_model.gameObject.SetActive(false);
  }
}
