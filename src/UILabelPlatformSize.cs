/*
 * On Awake, sets the sibling UILabel's font size from the first entry for the current platform;
 * with no match the label keeps its authored size.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UILabelPlatformSize : MonoBehaviour
{
    [System.Serializable]
    private struct PlatformSize {
        public Game.Platform Platform;
        public int Size;
    }

    [SerializeField]
    private List<PlatformSize> m_platformSizes;

	private void Awake()
	{
        Game.Platform currentPlatform = Game.GetPlatform();
        foreach(PlatformSize platformSize in m_platformSizes) {
            if (platformSize.Platform == currentPlatform) {
                GetComponent<UILabel>().fontSize = platformSize.Size;
                return;
            }
        }
	}
}
