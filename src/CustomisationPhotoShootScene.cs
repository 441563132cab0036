/*
 * Component whose Start method does nothing.
 */
using UnityEngine;

public class CustomisationPhotoShootScene : MonoBehaviour
{
	private void Start()
	{
	}
}
