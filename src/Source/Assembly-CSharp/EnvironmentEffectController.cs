using UnityEngine;

// An effect of the environment (weather, ambient particles) that is left off when the quality settings turn
// the extra effects off.
public class EnvironmentEffectController : MonoBehaviour
{
	public static bool EnableEnvironmentEffect { get; set; } = true;

	private void OnEnable()
	{
		if (false == EnableEnvironmentEffect)
		{
			gameObject.SetActive(false);
		}
	}
}
