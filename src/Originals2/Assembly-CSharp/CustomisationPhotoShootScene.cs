using UnityEngine;
using UnityEngine.SceneManagement;

public class CustomisationPhotoShootScene : MonoBehaviour
{
	private void Start()
	{
	}
}
