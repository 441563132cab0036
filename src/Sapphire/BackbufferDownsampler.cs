/*
 * Builds a command buffer once. It copies the current render target into small temporaries, blurs
 * it with alternating horizontal and vertical passes, and publishes the result as a global
 * texture. Update attaches it to the main camera at the configured event once a camera exists, and
 * OnDisable detaches it.
 */
using Sapphire;
using UnityEngine;
using UnityEngine.Rendering;

namespace Sapphire
{
	public class BackbufferDownsampler : MonoBehaviour
	{
		CommandBuffer m_commandBuffer;
		Camera m_camera;

		[SerializeField]
		Shader m_blurShader;
		Material m_blurMaterial;
		[SerializeField]
		CameraEvent m_cameraEvent = CameraEvent.AfterSkybox;

		void Awake()
		{
			m_blurMaterial = new Material(m_blurShader);
		}

		void OnEnable ()
		{
			InitializeCommandBuffer();

        }

		void OnDisable ()
		{
			// Clearing the camera lets Update reattach the same buffer after the component is
			// enabled again.
			if (m_camera != null)
			{
				m_camera.RemoveCommandBuffer(m_cameraEvent, m_commandBuffer);
				m_camera = null;
			}
		}

		void InitializeCommandBuffer()
		{
			// Built only once, so the offsets use the screen size at that moment and are not
			// refreshed after a resize.
			if(m_commandBuffer == null)
			{
				m_commandBuffer = new CommandBuffer();
				m_commandBuffer.name = "Backbuffer Downsampler";
				var TemporyScreenTarget1 = Shader.PropertyToID("_Temp1");
				var TemporyScreenTarget2 = Shader.PropertyToID("_Temp2");
				
				//Get RenderTexture that is a sixteenth of the screen size
				m_commandBuffer.GetTemporaryRT(TemporyScreenTarget1, -16, -16, 0, FilterMode.Bilinear);
				// Sizes are per dimension, so a 1600x960 camera gives 100x60 targets.
				m_commandBuffer.GetTemporaryRT(TemporyScreenTarget2, -16, -16, 0, FilterMode.Bilinear);
				
				//Resolve screen
				m_commandBuffer.Blit(BuiltinRenderTextureType.CurrentActive, TemporyScreenTarget1);

				//Run blurring pass
				m_commandBuffer.SetGlobalVector("offsets", new Vector4(2.0f/Screen.width, 0, 0, 0));
				// Each pair blurs horizontally then vertically, ping-ponging between the two
				// targets so the result lands back in the first. Offsets are in UV units, two or
				// eight pixels of the full screen.
				m_commandBuffer.Blit(TemporyScreenTarget1, TemporyScreenTarget2, m_blurMaterial, 1);
				m_commandBuffer.SetGlobalVector("offsets", new Vector4(0, 2.0f/Screen.height, 0, 0));
				m_commandBuffer.Blit(TemporyScreenTarget2, TemporyScreenTarget1, m_blurMaterial, 1);
				m_commandBuffer.SetGlobalVector("offsets", new Vector4(8.0f/Screen.width, 0, 0, 0));
				m_commandBuffer.Blit(TemporyScreenTarget1, TemporyScreenTarget2, m_blurMaterial, 0);
				m_commandBuffer.SetGlobalVector("offsets", new Vector4(0, 8.0f/Screen.height, 0, 0));
				m_commandBuffer.Blit(TemporyScreenTarget2, TemporyScreenTarget1, m_blurMaterial, 0);

				//One more pass
				m_commandBuffer.SetGlobalVector("offsets", new Vector4(8.0f/Screen.width, 0, 0, 0));
				m_commandBuffer.Blit(TemporyScreenTarget1, TemporyScreenTarget2, m_blurMaterial, 0);
				m_commandBuffer.SetGlobalVector("offsets", new Vector4(0, 8.0f/Screen.height, 0, 0));
				m_commandBuffer.Blit(TemporyScreenTarget2, TemporyScreenTarget1, m_blurMaterial, 0);

				//Set final texture
				m_commandBuffer.SetGlobalTexture("_GrabDownsampleBlurTexture", TemporyScreenTarget1);
			}
		}

		void Update()
		{
			// Retried every frame until a main camera exists, and again after OnDisable clears it.
			if(m_camera == null && Camera.main != null)
			{
				m_camera = Camera.main;
				m_camera.AddCommandBuffer(m_cameraEvent, m_commandBuffer);
				Debug.Log("Adding backbuffer downsample command buffer to camera: " + m_camera.name);
			}
		}
	}
}
