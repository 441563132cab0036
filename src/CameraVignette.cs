using System;
using UnityEngine;

// How a camera's vignette looks for a state of the player (starving, poisoned, hit).
[Serializable]
public class CameraVignetteConfig
{
	public float Duration = 1.0f;
}

// The vignette of a camera: it keeps the config it was last given (nothing is drawn here).
public class CameraVignette : MonoBehaviour
{
	private CameraVignetteConfig m_config;

	public CameraVignetteConfig Config { get { return m_config; } }

	/// <summary>
	/// Keeps the reference as given. Config stays null until this is first called.
	/// </summary>
	public void SetConfig(CameraVignetteConfig a_config)
	{
		m_config = a_config;
	}
}
