/*
 * Fills in the float-specific parts that Stat<float> leaves abstract. The diff to a target is
 * target minus current value, and its sign picks Increase, Decrease or None. Each diff rides on a
 * FloatStatModification component added to this GameObject. The static helpers build an
 * announcement whose gain or loss text follows the diff's sign. The IStat<int> members route
 * through the float value.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;

// This stat is used for values that require decimal precision, such as multipliers.
public abstract class FloatStat : Stat<float>, IStat<int>
{
	protected override StatModification<float> CreateModification(float a_diff, IStatModSource a_source)
	{
		// The modification lives as a component here until Stat.CompleteModification destroys it
		// when the change finishes.
		FloatStatModification mod = gameObject.AddComponent<FloatStatModification>();
		mod.Init(a_diff, a_source);
		return mod;
	}
	protected override float GetDiff(float a_in)
	{
		return a_in - Value;
	}
	protected override ChangeType GetChangeType(float a_diff)
	{
		if ( a_diff > 0 )
		{
			return ChangeType.Increase;
		}
		else if ( a_diff < 0 )
		{
			return ChangeType.Decrease;
		}

		return ChangeType.None;
	}

	public static Announcement GetAnnouncement(IAnnouncementStat<float> a_stat, float a_diff, OperationMethod a_operation)
	{
		IStringLibraryReader reader = a_stat.GetAnnouncementReader(a_diff, a_operation);

		Announcement.IconData iconData = new Announcement.IconData();
		iconData.SpriteName.value = a_stat.AnnouncementIcon;

		// The parameters get only the magnitude, so diffs of -3 and +3 give the same number;
		// direction comes from the chosen reader alone.
		return new Announcement(reader, UIManager.StringLibrary, iconData, a_stat.GetAnnouncementParams(Mathf.Abs(a_diff)));
	}
	public static IStringLibraryReader GetAnnouncementReader(IStringLibraryReader a_gain, IStringLibraryReader a_lose, float a_diff, OperationMethod a_operation)
	{
		// if it's positive, we're gaining something
		if (a_diff > 0)
		{
			return a_gain;
		}
		if (a_diff < 0)
		{
			return a_lose;
		}
		// A zero diff, such as setting 5 when already 5, falls back to the operation to pick gain
		// or lose.
		if (a_operation == OperationMethod.Add)
		{
			return a_gain;
		}
		if (a_operation == OperationMethod.Subtract)
		{
			return a_lose;
		}

		// default fallback
		return a_gain;
	}

    void IStat<int>.Set(int a_value, System.Action<Agent> a_callback, IStatModSource a_source)
    {
        Set(a_value, a_callback, a_source);
    }

    int IStat<int>.Get ()
    {
        // The cast truncates toward zero: 2.9 reads as 2 and -2.9 as -2.
        return (int)base.Get();
    }
}
