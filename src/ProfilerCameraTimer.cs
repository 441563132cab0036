/*
 * A MonoBehaviour whose Start and Update bodies are empty.
 */
using UnityEngine;

public class ProfilerCameraTimer : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
