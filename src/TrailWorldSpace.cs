using UnityEngine;

/*! @brief TrailWorldSpace is the trail that a TrailWorldProxy spawns into world space.
 *
 * While it has a parent transform it follows it, drawing between pointA and pointB of the parent.
 * Cut loose (FadeAndDestroy), it stays where it is and fades over fadeTime, then goes back to its pool.
 */
public class TrailWorldSpace : MonoBehaviour
{
  public Color startColor = Color.white;
  public Color endColor = Color.black;
  public AnimationCurve alphaCurve = AnimationCurve.Linear(0, 0.5f, 1, 0);
  public Vector3 pointA = Vector3.zero;
  public Vector3 pointB = Vector3.up;
  public float fadeTime = 0.25f;

  private Transform parentTransform;
  private float? fadeStartTime;

  public Transform ParentTransform
  {
    get { return parentTransform; }
    set { parentTransform = value; }
  }

  public void FadeAndDestroy()
  {
    fadeStartTime = Time.time;
  }

  void OnEnable()
  {
    // Reset on every enable so a pooled instance that was freed mid-fade starts its next use
    // without a pending fade.
    fadeStartTime = null;
  }

  void LateUpdate()
  {
    if (parentTransform != null)
    {
      transform.SetPositionAndRotation(parentTransform.position, parentTransform.rotation);
    }

    // The fade ends on the first LateUpdate at or after the fade start plus fadeTime. For example,
    // a fade started at 10.0 with fadeTime 0.25 frees the trail at or after 10.25.
    if (fadeStartTime.HasValue && Time.time >= fadeStartTime.Value + fadeTime)
    {
      // Cleared before freeing, so the free or destroy happens only once even if the object stays
      // active afterwards.
      fadeStartTime = null;
      PoolItem poolItem = GetComponent<PoolItem>();
      if (poolItem != null)
        poolItem.Free();
      else
        Destroy(gameObject);
    }
  }
}
