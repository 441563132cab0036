/*
 * Each frame it builds a fluctuating wind vector from Time.time and publishes it as the global
 * shader vector _WindSpeed. ExecuteInEditMode makes it run in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LevelWeather : MonoBehaviour
{
  [Range(0, 360)]
  [SerializeField]
  private float windPrimaryDirection = 0f;
  
  [SerializeField]
  # pragma warning disable 0649
  private float cycleSpeed = 0.2f;
  
  [SerializeField]
  # pragma warning disable 0649
  private float magnitude = 1f;
  
  [SerializeField]
  # pragma warning disable 0649
  private Vector4 frequencyRej = new Vector4(1, 3, 5, 25);


  /// <summary>
  /// Applies the cubic 3x²-2x³ to each component, e.g. 0.25 maps to 0.15625.
  /// </summary>
  private Vector4 SmoothCurve (Vector4 x) 
  {
    return Vector4.Scale(Vector4.Scale(x, x), 3.0f * Vector4.one - 2.0f * x);
  }

  /// <summary>
  /// Gives a period-1 triangle wave from 0 to 1, e.g. 0 gives 0 and 0.5 gives 1.
  /// </summary>
  private Vector4 TriangleWave (Vector4 x) 
  {
    return Abs(Frac(x + 0.5f * Vector4.one) * 2.0f - Vector4.one);
  }

  private Vector4 SmoothTriangleWave (Vector4 x) 
  {
    return SmoothCurve(TriangleWave(x));
  }

  private Vector4 Frac(Vector4 vec)
  {
    return vec - Floor(vec);
  }

  private Vector4 Floor(Vector4 vec)
  {
    return new Vector4(Mathf.Floor(vec.x), Mathf.Floor(vec.y), Mathf.Floor(vec.z), Mathf.Floor(vec.w));
  }

  private Vector4 Abs(Vector4 vec)
  {
    return new Vector4(Mathf.Abs(vec.x), Mathf.Abs(vec.y), Mathf.Abs(vec.z), Mathf.Abs(vec.w));
  }

  private Vector4 Sin(Vector4 vec)
  {
    return new Vector4(Mathf.Sin(vec.x), Mathf.Sin(vec.y), Mathf.Sin(vec.z), Mathf.Sin(vec.w));
  }

  /// <summary>
  /// Summation of harmonics with high and low bounds.
  /// Here it's being used for wind which should noticeably fluctuate in speed.
  /// </summary>
  private float RenaldasWind(float x)
  {
    var vec = x * frequencyRej;

    // A squared cosine times two cosines is scaled by 0.5, plus a small sine ripple, so the result
    // lies within about -0.52 to 0.52. At x=0 it is 0.5.
    return Mathf.Cos(vec.x) * Mathf.Cos(vec.x) * Mathf.Cos(vec.y) * Mathf.Cos(vec.z) * 0.5f + Mathf.Sin(vec.w) * 0.02f;
  }

  void Update()
  {
    var vec = Time.time;

    // Rotating forward by a yaw given in degrees gives a horizontal unit vector, e.g. 90 points
    // along +X.
    Vector3 direction = Quaternion.Euler(0f, windPrimaryDirection, 0f) * Vector3.forward;

    float speed = RenaldasWind(vec * cycleSpeed);
    Vector3 magDir = speed * direction * magnitude;
    // xyz hold the scaled direction and w holds the raw speed, which can go negative and so
    // reverse the direction.
    Vector4 newWind = new Vector4(magDir.x, magDir.y, magDir.z, speed);

    Shader.SetGlobalVector("_WindSpeed", newWind);
  }
}
