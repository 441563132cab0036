using UnityEngine;

// The objects of a scene that stand in for finer ones at low quality; the debug menu switches them all on or off.
public class LowQualityObjectManager : MonoBehaviour
{
	[SerializeField] private GameObject[] m_lowQualityObjects = new GameObject[0];

	public void EnableAll()
	{
		SetAll(true);
	}

	public void DisableAll()
	{
		SetAll(false);
	}

	private void SetAll(bool a_active)
	{
		for (int i = 0; i < m_lowQualityObjects.Length; i++)
		{
			m_lowQualityObjects[i].SetActive(a_active);
		}
	}
}
