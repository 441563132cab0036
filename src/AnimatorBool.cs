/*
 * On Start, writes each configured name and value into the matching bool parameter of the Animator
 * on this GameObject.
 */
using UnityEngine;

public class AnimatorBool : MonoBehaviour 
{
	[System.Serializable]
	public class StringBool
	{
		public string variable;
		public bool value;
	}
	[SerializeField] StringBool[] m_variables;

	// Use this for initialization
	void Start () 
	{
		Animator anim = GetComponent<Animator>();
		foreach (var item in m_variables)
		{
			anim.SetBool(item.variable, item.value);
		}
	}
}
