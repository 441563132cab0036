/*
 * Applies the serialized shader as the camera's replacement shader, polling each frame for a
 * change. While a shader is applied, the camera clears to solid black; clearing the field restores
 * the earlier settings.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraReplacementShader : MonoBehaviour
{
	[SerializeField]
	Shader m_replacementShader;
	Shader m_currentShader;

	CameraClearFlags m_originalClearFlags;
	Color m_originalBackgroundColor;

	void Update()
	{
		if(m_currentShader != m_replacementShader)
		{
			if(m_replacementShader != null)
			{
				// Settings are captured only when moving from no shader, so switching between two
				// shaders keeps the pre-replacement clear flags and colour.
				bool saveOriginals = m_currentShader == null;
				m_currentShader = m_replacementShader;
				Debug.Log("Setting camera replacemnt shader[" + m_currentShader.name + "]");
				Camera cam = GetComponent<Camera>();
				cam.SetReplacementShader(m_currentShader, string.Empty);

				if(saveOriginals)
				{
					m_originalClearFlags = cam.clearFlags;
					m_originalBackgroundColor = cam.backgroundColor;
				}
				cam.clearFlags = CameraClearFlags.SolidColor;

				cam.backgroundColor = Color.black;
			}
			else
			{
				Debug.Log("Resetting camera replacement shader");
				Camera cam = GetComponent<Camera>();
				cam.ResetReplacementShader();
				m_currentShader = null;

				cam.clearFlags = m_originalClearFlags;
				cam.backgroundColor = m_originalBackgroundColor;
			}
		}
	}
}
