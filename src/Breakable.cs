/*
 * Swaps an intact prop for its broken version, either when Break is called or when the parent
 * Destroyable raises OnDestroyed, which Start subscribes to. DoBreak disables any parent
 * NavMeshObstacle at once, waits one frame, copies local poses from each Source to its Target,
 * then shows the broken transform or instantiates the broken prefab under this object. Through the
 * parent Controller's Model it moves effect controllers onto the new nodes, then hides the
 * unbroken part. It pushes each debris rigidbody with an impulse taken from the controller's last
 * hit and gathers the bodies under a new Debris object. The static OnBodyPrepare callback is
 * shared by every Breakable and runs once per prepared body.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Breakable : MonoBehaviour {

  /// <summary>
  /// During a break, Source's local position and rotation are copied onto Target.
  /// </summary>
  [System.Serializable]
  public class TransformPair {
    public Transform Source;
    public Transform Target;
  }

  /// <summary>
  /// Effect controllers found under Source are reparented to Target, and the model's attach node is
  /// moved from Source to Target.
  /// </summary>
  [System.Serializable]
  public class EffectPair {
    public Transform Source;
    public Transform Target;
  }

  public delegate void RigidbodyDelegate(Rigidbody a_body);
  /// <summary>
  /// Static, so one callback serves all instances; while null, debris bodies get no extra setup.
  /// </summary>
  private static RigidbodyDelegate m_onBodyPrepare = null;

  [SerializeField]
  private Transform m_unbroken = null;
  [SerializeField]
  private Transform m_broken = null;
  [SerializeField]
  private Transform m_brokenPrefab = null;
  [SerializeField]
  private TransformPair[] m_transformPairs = null;
  [SerializeField]
  private EffectPair[] m_effectPairs = null;
  [SerializeField]
  private float m_impulseScale = 0.1f;

  public static RigidbodyDelegate OnBodyPrepare {
    get { return m_onBodyPrepare; }
    set { m_onBodyPrepare = value; }
  }

  public Destroyable Destroyable {
    get { return ObjectUtils.GetParent<Destroyable>(transform); }
  }

  private Controller Controller {
    get { return ObjectUtils.GetParent<Controller>(transform); }
  }

  private UnityEngine.AI.NavMeshObstacle NavMeshObstacle {
    get { return ObjectUtils.GetParent<UnityEngine.AI.NavMeshObstacle>(transform); }
  }

  private void Start() {
    var destroyable = Destroyable;
    if (destroyable) {
      destroyable.OnDestroyed += OnDestroyed;
    }
  }

  /// <summary>
  /// Both entry points start the same DoBreak coroutine.
  /// </summary>
  public void Break() {
    StartCoroutine(DoBreak());
  }

  private void OnDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container) {
    StartCoroutine(DoBreak());
  }

  private IEnumerator DoBreak() {
    // make damn sure that we let go of nav mesh obstacles immediately, some props may be affecting paths
    var navObstacle = NavMeshObstacle;
    if (navObstacle != null) {
      navObstacle.enabled = false;
    }

    yield return null; // takes one frame to break on hit so the effects sync up

    for (int i = 0; i < m_transformPairs.Length; ++i) {
      TransformPair tp = m_transformPairs[i];
      if (tp.Source && tp.Target) {
        tp.Target.localPosition = tp.Source.localPosition;
        tp.Target.localRotation = tp.Source.localRotation;
      }
    }

    // Stays null when neither a broken transform nor a prefab is set, which skips the impulse step
    // below.
    BreakableDefinition breakableDefinition = null;
    if (m_broken != null) {
      m_broken.gameObject.SetActive(true);
      breakableDefinition = m_broken.GetComponent<BreakableDefinition>();
    } else if (m_brokenPrefab != null) {
      Transform broken = ObjectUtils.Instantiate<Transform>(m_brokenPrefab, gameObject.transform, true);
      breakableDefinition = broken.GetComponent<BreakableDefinition>();
    }
    
    // Moving effects needs both a parent Controller and its Model.
    Controller inst = Controller;
    if (inst != null) {
      Model model = inst.Model;
      if (model != null) {
        for (int i = 0; i < m_effectPairs.Length; ++i) {
          EffectPair ep = m_effectPairs[i];
          if (ep.Source && ep.Target) {
            // reparent the old effects to the new nodes to move over the particles and sounds to the new model
            EffectController[] effectCtrlrs = ObjectUtils.GetChildren<EffectController>(ep.Source).ToArray();
            foreach (EffectController effectCntrlr in effectCtrlrs) {
              effectCntrlr.transform.parent = ep.Target;
            }

            model.UpdateAttachNode(ep.Source, ep.Target);
          }
        }
      }
    }

    // Runs after the effects have been reparented to Target nodes.
    if (m_unbroken != null) {
      m_unbroken.gameObject.SetActive(false);
    }

    // With no last-hit effect the force stays zero, but bodies are still moved under Debris and
    // prepared.
    if (inst != null && breakableDefinition != null) {
      Transform[] breakableBodies = breakableDefinition.GetBreakableImpulseBodies();
      if (breakableBodies.Length > 0) {
        Vector3 force = Vector3.zero;
        Hit hit = inst.LastHitBy;
        if (hit.Effect != null) {
          // inspector uses euler angles to rotate physical forces. some designers prefer to use them on a per-attack level
          HitImpulse impulse = hit.Effect.Impulse;
          Quaternion impulseRotation = Quaternion.Euler(impulse.Pitch, impulse.Yaw, impulse.Roll);
          // Only the vertical part of the offset from hit point to this object is kept; x and z
          // come from the hit direction. Example: direction (1,0,0) with y 0.6 gives (1,0.6,0),
          // normalized to about (0.857,0.514,0).
          Vector3 pos = base.transform.position - hit.Position;
          Vector3 vertDirection = pos.normalized;
          Vector3 horizDirection = new Vector3(hit.Direction.x, vertDirection.y, hit.Direction.z).normalized;
          force = impulseRotation * horizDirection * (impulse.Strength * m_impulseScale);
        }

        // A fresh Debris container under this object is made on each break.
        GameObject debrisContainer = new GameObject("Debris");
        Transform debrisTransform = debrisContainer.transform;
        ObjectUtils.SetParent(debrisTransform, transform);
        for (int i = 0; i < breakableBodies.Length; ++i) {
          Transform debrisBody = breakableBodies[i];
          if (debrisBody) {
            var debrisRigidbody = debrisBody.GetComponent<Rigidbody>();
            if (debrisRigidbody) {
              // Applying the impulse at the body's bounds point nearest the hit can add spin as
              // well as push.
              Vector3 p = debrisRigidbody.ClosestPointOnBounds(hit.Position);
              debrisRigidbody.AddForceAtPosition(force, p, ForceMode.Impulse);
              debrisBody.parent = debrisTransform;
              if (m_onBodyPrepare != null) {
                m_onBodyPrepare(debrisRigidbody);
              }
            }
          }
        }
      }
    }
  }
}
