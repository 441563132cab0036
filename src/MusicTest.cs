/*
 * Draws debug buttons that push, replace or pop the configured set on MusicManager, stacked 40
 * pixels apart from the base offset.
 */
using UnityEngine;

public class MusicTest : MonoBehaviour {

	[SerializeField] private MusicSet m_musicSet;
	[SerializeField] private float m_baseX = 10;
	[SerializeField] private float m_baseY = 10;

	void OnGUI () {
		Rect rect = new Rect(10 + m_baseX, 10 + m_baseY, 300, 30);
		string name = m_musicSet == null ? "null" : m_musicSet.name;
		if (GUI.Button(rect, "Push " + name))
		{
			MusicManager.Instance.Push(m_musicSet);
		}
		rect.y += 40;
		if (GUI.Button(rect, "Replace " + name))
		{
			MusicManager.Instance.Replace(m_musicSet);
		}
		rect.y += 40;
		if (GUI.Button(rect, "Pop " + name))
		{
			MusicManager.Instance.Pop(m_musicSet);
		}
		
	}
}
