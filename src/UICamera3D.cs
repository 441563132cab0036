/*
 * Publishes the most recently awoken instance as a global. Every late update, each registered
 * modifier adjusts this object's transform in the order it was added.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICamera3D : MonoBehaviour, IModifiableCamera
{
	private List<ICameraModifier> m_cameraModifiers = new List<ICameraModifier>();

	public static UICamera3D Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	private void LateUpdate()
	{
		for (int i = 0; i < m_cameraModifiers.Count; i++)
		{
			m_cameraModifiers[i].Apply(base.transform);
		}
	}

	public void Add(ICameraModifier a_modifier)
	{
		m_cameraModifiers.Add(a_modifier);
	}

	public void Remove(ICameraModifier a_modifier)
	{
		// Removes one registration, so a modifier added twice is still applied once more.
		m_cameraModifiers.Remove(a_modifier);
	}
}
