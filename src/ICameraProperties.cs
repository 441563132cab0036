using UnityEngine;

/// <summary>
/// A camera placement the card camera blends to: where it sits, how far from its subject, its field of view,
/// and how the blend to it eases.
/// </summary>
public interface ICameraProperties
{
	Camera Camera { get; }
	Vector3 Position { get; }
	Quaternion Rotation { get; }
	Vector2 Distance { get; }
	float ListenerDistance { get; }
	float FOV { get; }

	GoEaseType PositionEaseType { get; }
	GoEaseType RotationEaseType { get; }
	GoEaseType FOVEaseType { get; }
	float EaseDuration { get; }

	Vector3 WorldToViewportPoint(Vector3 a_worldPoint);
}
