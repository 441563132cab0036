using UnityEngine;

// The camera's fog: by distance from a start distance, and by height between two heights, each blended
// between two settings, tinted by the sun when it contributes. It keeps what it is set (nothing is drawn here).
[RequireComponent(typeof(Camera))]
public class DistanceAndHeightFog : MonoBehaviour
{
	public float height;
	public float height1;
	public float heightDensity;
	public float heightDensity1;
	public float startDistance;
	public float startDistance1;
	/// <summary>
	/// Both colours default to grey, so an untouched pair blends grey into grey.
	/// </summary>
	public Color heightFogColor = Color.grey;
	public Color heightFogColor1 = Color.grey;

	public bool sunContribution;
	public Transform SunTransform;
	public Color SunColor = Color.white;
}
