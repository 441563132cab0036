/*
 * Animates a flipbook grid on the renderer. Awake builds one MaterialPropertyBlock per cell
 * holding a _MainTex_ST scale and offset. A coroutine started on enable steps to the next cell at
 * m_framesPerSecond and applies its block. Property blocks leave the material asset unchanged.
 * Unity runs Awake before OnEnable, which the coroutine relies on for m_renderer and the blocks.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class UVFrameCycle : MonoBehaviour
{
	[SerializeField]
	private int m_framesW = 1;
	[SerializeField]
	private int m_framesH = 1;
	
    [SerializeField]
	private float m_framesPerSecond;

	private int m_frame;
	private int m_totalFrames;
	private Renderer m_renderer;
	private MaterialPropertyBlock[] m_propertyBlock;

    void Awake()
    {
		m_totalFrames = m_framesH * m_framesW;
		m_propertyBlock = new MaterialPropertyBlock[m_totalFrames];
                          
		float overW = 1.0f / (float)m_framesW;
		float overH = 1.0f / (float)m_framesH;
		
		int id = 0;
		for (int h=0; h<m_framesH; ++h)
		{
			for (int w=0; w<m_framesW; ++w)
			{
				m_propertyBlock[id] = new MaterialPropertyBlock();
				// Cells are numbered row by row from UV origin: in a 4x2 grid, frame 5 is w=1,
				// h=1, giving tiling (0.25, 0.5) and offset (0.25, 0.5).
				m_propertyBlock[id].SetVector("_MainTex_ST", new Vector4(overW, overH, overW*w, overH*h));
				++id;
			}
		}
                              
        m_renderer = GetComponent<Renderer>();
        m_renderer.SetPropertyBlock(m_propertyBlock[m_frame]);
    }

    Coroutine m_updateFrame;

    private void OnEnable()
    {
        m_updateFrame = StartCoroutine(UpdateFrame());
    }
    private void OnDisable()
    {
        StopCoroutine(m_updateFrame);
        m_updateFrame = null;
    }

    private IEnumerator UpdateFrame()
    {
        // A zero m_framesPerSecond makes the delay infinite, so the frame never advances.
        WaitForSeconds delay = new WaitForSeconds(1.0f / m_framesPerSecond);
        while (true)
        {
            yield return delay;
            // m_frame survives disable and enable, so the cycle resumes where it stopped.
            ++m_frame;
            if (m_frame == m_totalFrames)
                m_frame = 0;
            m_renderer.SetPropertyBlock(m_propertyBlock[m_frame]);
        }
    }

}
