/*
 * Shows one arc piece in one of four looks by enabling only the matching child transform among
 * four, and turns its mesh collider on only for a non-blank look. Callers pick the look with
 * SetChanceType or SetBlank, record the arc's width in degrees with SetWidth, and can swap the
 * second shared material of the three coloured looks with SetMaterials.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PendulumArc : MonoBehaviour
{
	[SerializeField] private Transform m_hugeSuccess;
	[SerializeField] private Transform m_success;
	[SerializeField] private Transform m_hugeFailure;
	[SerializeField] private Transform m_blank;
	[SerializeField] private MeshCollider m_collider;

	private float m_degrees;
	private ChanceType m_chanceType;
	private float m_offset;

	//-------------------------------------------------------------------------

	public float Width { get { return m_degrees; }}
	public ChanceType ChanceType { get { return m_chanceType; }}
	public float Offset { get { return m_offset; } set { m_offset = value; }}
	public MeshCollider Collider { get { return m_collider; }}

	//-------------------------------------------------------------------------

	private IEnumerable<Transform> AllStates
	{
		get
		{
			yield return m_hugeSuccess;
			yield return m_success;
			yield return m_hugeFailure;
			yield return m_blank;
		}
	}

	//-------------------------------------------------------------------------

	private void Awake()
	{
	}

	/// <summary>
	/// The chance type is stored before the lookup, so ChanceType.Failure, or any type other than
	/// the three coloured ones, is kept even though GetState then throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public void SetChanceType(ChanceType a_chanceType)
	{
		m_chanceType = a_chanceType;
		var state = GetState(m_chanceType);
		SetActiveState(state);
	}

	public void SetBlank()
	{
		SetActiveState(m_blank);
	}

	private Transform GetState(ChanceType a_chanceType)
	{
		switch(a_chanceType)
		{
		case ChanceType.HugeSuccess: return m_hugeSuccess;
		case ChanceType.Success:     return m_success;
		case ChanceType.HugeFailure: return m_hugeFailure;
		}

		throw new ArgumentOutOfRangeException("a_chanceType", a_chanceType, null);
	}

	private void SetActiveState(Transform a_state)
	{
		foreach(var childGO in AllStates)
		{
			if(childGO == a_state)
			{
				childGO.gameObject.SetActive(true);
			}
			else
			{
				childGO.gameObject.SetActive(false);
			}
		}

		// A null state leaves every child hidden and the collider off; the blank state also
		// disables the collider.
		m_collider.enabled = a_state != null && a_state != m_blank;
	}

	public void SetWidth(float a_degrees)
	{
		m_degrees = a_degrees;
	}

	public void SetHighlight(bool a_highlight)
	{
	}

	public void SetMaterials(Material a_hugeSuccess, Material a_success, Material a_hugeFailure)
	{
		SetMaterial(m_hugeSuccess, a_hugeSuccess, 1);
		SetMaterial(m_success, a_success, 1);
		SetMaterial(m_hugeFailure, a_hugeFailure, 1);
	}

	private void SetMaterial(Transform a_arc, Material a_mat, int a_index)
	{
		var meshRenderer = a_arc.GetComponent<MeshRenderer>();

		// Only the material at index 1 is replaced, so a renderer with fewer than two materials,
		// or no MeshRenderer at all, is left untouched.
		if(meshRenderer == null || a_index >= meshRenderer.sharedMaterials.Length)
		{
			return;
		}

		// Unity's sharedMaterials returns a copy of the array, so the edited array must be
		// assigned back for the change to take effect.
		var materials = meshRenderer.sharedMaterials;
		materials[a_index] = a_mat;
		meshRenderer.sharedMaterials = materials;
	}
}
