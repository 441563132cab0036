/*
 * Sets the renderer's material and triggers a weapon effect based on how many curses the player
 * holds.
 */
using System;
using UnityEngine;

public class LastHopeVariation : MonoBehaviour
{
	[Serializable]
	public class Group
	{
		public int CurseCount;
		public Material Material;
		public string Effect;
	}

	[SerializeField]
	private Group[] m_groups;
	[SerializeField]
	private Renderer m_renderer;

	private void Start()
	{
		// Should be set at this point if on board.
		int curseCount = Player.Instance.ModifiersData.Curses.Count;

		int index = 0;
		for (; index < m_groups.Length; ++index)
		{
			Group	group1 = m_groups[index];

			// The first group whose CurseCount is at least the curse count wins, and -1 matches
			// anything. For groups 0, 2, -1 with 3 curses, the third group is chosen. If nothing
			// matches, nothing changes.
			if (curseCount <= group1.CurseCount || group1.CurseCount == -1)
			{
				break;
			}
		}

		if (index < m_groups.Length)
		{
			Group	group = m_groups[index];
			m_renderer.sharedMaterial = group.Material;
			Weapon weapon = PlayerController.Instance.Inventory.Weapon;
			weapon.EffectSet.Trigger(group.Effect, weapon.Model, null, EffectController.EffectChannel.None);
		}
	}
}
