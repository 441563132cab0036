using System.Diagnostics;
using UnityEngine;

// Debug views added to the main camera by the graphics debug menu: overdraw per pixel from lights and from
// particles. They would replace what the camera draws; nothing is drawn here.
[RequireComponent(typeof(Camera))]
public class LightOverdrawVisualiser : MonoBehaviour
{
}

[RequireComponent(typeof(Camera))]
public class ParticleOverdrawVisualiser : MonoBehaviour
{
}

// Holds every frame up for a while, to see how the game copes with a low framerate
public class FramerateDestroyer : MonoBehaviour
{
	[SerializeField] private float m_frameMilliseconds = 100.0f;

	private void Update()
	{
		Stopwatch stopwatch = Stopwatch.StartNew();
		while (stopwatch.Elapsed.TotalMilliseconds < m_frameMilliseconds)
		{
		}
	}
}

// Shows what the game is running on and how (while enabled); one at a time
public class RuntimeInformationManager : MonoBehaviour
{
	public static RuntimeInformationManager Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}
}
