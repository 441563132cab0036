using UnityEngine;

// The camera prefab a level asks for by default: its camera and its effects (fog, post processing) as set up
// for the level, which the level's lighting reads its fog colour from.
public class CameraDefinition : MonoBehaviour
{
}
