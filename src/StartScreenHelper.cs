/*
 * Scene-wide access point to the start screen UI and the addon content UI. Awake registers it as a
 * static instance and OnDestroy clears it.
 */
using Fentera;
using UnityEngine;

public class StartScreenHelper : MonoBehaviour
{
	private static StartScreenHelper m_instance;

	[SerializeField]
	private StartScreenUI m_startScreenUI;

	[SerializeField]
	private AddonContentUI m_addonContentUI;

	public static StartScreenHelper Instance
	{
		get { return m_instance; }
	}

	public StartScreenUI StartScreen
	{
		get { return m_startScreenUI; }
	}

	public AddonContentUI AddonContent
	{
		get { return m_addonContentUI; }
	}

	private void Awake()
	{
		m_instance = this;
	}

	private void OnDestroy()
	{
		m_instance = null;
	}
}
