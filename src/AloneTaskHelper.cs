/*
 * Keeps AloneTask listener wrappers on a GameObject so Apply and Revert runs share them.
 */
using System.Collections.Generic;

using UnityEngine;

public class AloneTaskHelper : MonoBehaviour
{
	private List<AloneTask.Listener> m_listeners = new List<AloneTask.Listener>();

	public List<AloneTask.Listener> Listeners
	{
		get
		{
			return this.m_listeners;
		}
	}
}
