/*
 * Gates a managed light on an externally set flag, dimming it when the flag is cleared and
 * replaying pending values when it is set.
 */
using UnityEngine;

public class ConditionalManagedLight : ManagedLight
{
	private bool mAllowedOn;

	public bool AllowedOn
	{
		set
		{
			mAllowedOn = value;
			if (IsOn && mAllowedOn)
			{
				ApplyPending();
			}
			else if (!mAllowedOn)
			{
				ApplyDefaults(0.3f);
			}
		}
	}

	public override bool CanShow
	{
		get
		{
			return mAllowedOn;
		}
	}
}
