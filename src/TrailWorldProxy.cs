using UnityEngine;
using Fentera;

/*! @brief TrailWorldProxy allows trails to be spawned into world space.
 *
 * Trails are attached to game objects by default, which makes it difficult to use them in a
 * visual effect components.  For example, if a visual effect component spawns a trail, it will
 * be parented to the visual effect component, which is likely to be destroyed before the trail
 * has an opportunity to finish itself.  This kind of trail makes sense when the visual effect is
 * parented to a game object.
 *
 * TrailWorldProxy acts as a proxy that forwards visual component controls to a trail instance.
 * You can spawn one of these with the long lasting properties of your choosing, and it will
 * spawn its own attached trail that will behave on its own.  The final result of this is the
 * creation of trails in world space which behave as though they are attached to some position.
 */
public class TrailWorldProxy : MonoBehaviour
{
  public TrailWorldSpace trailPrefab;
  public Material material;

  public Color startColor = Color.white;
  public Color endColor = Color.black;
  /// <summary>
  /// Alpha starts at 0.5 and falls linearly to 0 along the trail.
  /// </summary>
  public AnimationCurve alphaCurve = AnimationCurve.Linear(0, 0.5f, 1, 0);
  public Vector3 pointA = Vector3.zero;
  public Vector3 pointB = Vector3.up;
  public float fadeTime = 0.25f;

  private TrailWorldSpace trail;

  public bool IsActive
  {
    get
    {
      // True only while a pooled trail exists and still follows this transform; a trail cut loose
      // by emit or OnDisable no longer counts.
      return trail && trail.ParentTransform; 
    }
  }

  /*! @brief Used by the EffectController system. */
  public bool emit
  {
    set
    {
      // Cut loose the trail so it behaves like a world space object
      if (!value && trail != null)
      {
        // Detaching before fading leaves the trail at its last world position, so it can fade out
        // even if this object goes away.
        trail.ParentTransform = null;
        trail.FadeAndDestroy();
      }
    }
  }

  //////////////////////////////////////////////////////////////

  void OnEnable()
  {
    Init();
  }

  void Init()
  {
    // Each enable takes a new trail from the pool for trailPrefab and copies this proxy's settings
    // onto it.
    trail = PoolManager.Instance[trailPrefab].Get() as TrailWorldSpace;
    trail.pointA = pointA;
    trail.pointB = pointB;
    trail.fadeTime = fadeTime;
    trail.startColor = startColor;
    trail.endColor = endColor;
    trail.alphaCurve = alphaCurve;
    trail.ParentTransform = this.transform;
    trail.GetComponent<Renderer>().material = material;
  }

  void OnDisable()
  {
    // A trail already cut loose by emit is not faded a second time.
    if(IsActive)
    {
      trail.ParentTransform = null;
      trail.FadeAndDestroy();
    }
  }
}
