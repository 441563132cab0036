/*
 * Records its camera's output as numbered PNG files. The camera renders into an offscreen texture
 * of the set size, and a hotkey toggles recording. While recording, each rendered frame is read
 * back, encoded and written to a folder named after the object.
 */
using UnityEngine;
using System.IO;

[RequireComponent(typeof(Camera))]
public class VideoCamera : MonoBehaviour
{
	private Camera m_camera;

	[SerializeField]
	private KeyCode m_hotKey = KeyCode.F1;

	[SerializeField]
	private bool m_recording;

	[SerializeField]
	private int m_pixelWidth = 1280;

	[SerializeField]
	private int m_pixelHeight = 780;

	private string m_screenshotDir;

	private int m_fameNumber;

	private Rect m_pixelRect;

	private void Awake()
	{
		m_camera = GetComponent<Camera>();
		m_camera.targetTexture = new RenderTexture(m_pixelWidth, m_pixelHeight, 24);
		m_pixelRect = new Rect(0f, 0f, m_pixelWidth, m_pixelHeight);
		m_camera.pixelRect = m_pixelRect;
		m_screenshotDir = Path.Combine("screenshot/", base.name);
		// Creating a folder that already exists does nothing, so later runs write into the same
		// folder.
		Directory.CreateDirectory(m_screenshotDir);
		m_camera.enabled = m_recording;
	}

	private void Update()
	{
		if (Input.GetKeyDown(m_hotKey))
		{
			m_recording = !m_recording;
			m_camera.enabled = m_recording;
		}
	}

	private void OnRenderImage(RenderTexture src, RenderTexture dest)
	{
		if (m_recording)
		{
			Texture2D texture2D = new Texture2D(m_pixelWidth, m_pixelHeight, TextureFormat.RGB24, mipChain: false);
			texture2D.ReadPixels(m_pixelRect, 0, 0);
			byte[] bytes = texture2D.EncodeToPNG();
			Object.Destroy(texture2D);
			// Frame numbers are padded to four digits: frame 7 writes 0007.png, and numbers past
			// 9999 simply grow longer.
			File.WriteAllBytes(m_screenshotDir + "/" + m_fameNumber.ToString("0000") + ".png", bytes);
			m_fameNumber++;
		}
	}
}
