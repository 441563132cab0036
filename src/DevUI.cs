/*
 * Component that holds three serialized icon textures and has no behaviour.
 */
using UnityEngine;

public class DevUI : MonoBehaviour
{
	[SerializeField] private Texture2D m_healthIcon = null;
	[SerializeField] private Texture2D m_goldIcon = null;
	[SerializeField] private Texture2D m_foodIcon = null;
}
