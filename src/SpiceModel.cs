/*
 * Spice visual prop that uses the card manager's default spice effect set when none is assigned;
 * Spawn plays the Spawn animation and the spice_spawn effect.
 */
using UnityEngine;
using System;

public class SpiceModel : AnimatedProp
{
	public enum Animation
	{
		Idle = 0,
		Spawn,
	}

	static string[] m_animationNames;
	public static string[] AnimationNames
	{
		get
		{
			if (m_animationNames == null || m_animationNames.Length == 0)
			{
				m_animationNames = Enum.GetNames(typeof(Animation));
			}
			return m_animationNames;
		}
	}

  protected override void Start()
  {
    if (EffectSet == null)
    {
      EffectSet = CardManager.Instance.DefaultSpiceEffectSet;
    }

    base.Start();
  }

  public void Spawn()
	{
		TriggerAnimation(Animation.Spawn);
    TriggerEffect("spice_spawn");
	}

	void TriggerAnimation(Animation a_animation)
	{
		// Indexing by the enum value works because the members are numbered in declaration order
		// from 0.
		string animationName = AnimationNames[(int)a_animation];
		PlayAnimation(animationName);
	}
}
