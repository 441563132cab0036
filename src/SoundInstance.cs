using UnityEngine;

/// <summary>
/// Empty class to require when prefaflipping an object for nicer debugging.
/// </summary>
public class SoundInstance : MonoBehaviour
{ }
