/*
 * Fills in the int-specific parts that Stat<int> leaves abstract. The diff to a target is target
 * minus current value, and its sign picks Increase, Decrease or None. Each diff is carried by an
 * IntStatModification component on this GameObject. The static helpers pick gain or loss
 * announcement text in the same way as FloatStat. The IStat<float> side narrows incoming floats
 * and widens reads exactly.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;

// This stat is used for values that require whole values only, such as health.
public abstract class IntStat : Stat<int>, IStat<float>
{
	protected override StatModification<int> CreateModification(int a_diff, IStatModSource a_source)
	{
		IntStatModification mod = gameObject.AddComponent<IntStatModification>();
		// The component is destroyed by Stat.CompleteModification once the change and its node
		// events finish.
		mod.Init(a_diff, a_source);
		return mod;
	}
	protected override int GetDiff(int a_in)
	{
		return a_in - Value;
	}
	protected override ChangeType GetChangeType(int a_diff)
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

	public static Announcement GetAnnouncement ( IAnnouncementStat<int> a_stat, int a_diff, OperationMethod a_operation )
	{
		IStringLibraryReader reader = a_stat.GetAnnouncementReader(a_diff, a_operation);

		Announcement.IconData iconData = new Announcement.IconData();
		iconData.SpriteName.value = a_stat.AnnouncementIcon;

		// Only the magnitude goes into the text parameters, so a diff of -4 shows as 4.
		return new Announcement(reader, UIManager.StringLibrary, iconData, a_stat.GetAnnouncementParams(Mathf.Abs(a_diff)));
	}
	public static IStringLibraryReader GetAnnouncementReader(IStringLibraryReader a_gain, IStringLibraryReader a_lose, int a_diff, OperationMethod a_operation)
	{
		// if it's positive, we're gaining something
		if ( a_diff > 0 )
		{
			return a_gain;
		}
		if ( a_diff < 0 )
		{
			return a_lose;
		}

		// Reached only when the diff is zero, where the operation decides whether the text reads
		// as a gain or a loss.
		if ( a_operation == OperationMethod.Add )
		{
			return a_gain;
		}
		if ( a_operation == OperationMethod.Subtract )
		{
			return a_lose;
		}

		// default fallback
		return a_gain;
	}

	public void Set(float a_value, System.Action<Agent> a_callback, IStatModSource a_source)
	{
        // The cast truncates, so 2.7 becomes 2 and -2.7 becomes -2 before the normal Set flow
        // runs.
        base.Set((int)a_value, a_callback, a_source);
    }

    float IStat<float>.Get ()
    {
        return base.Get ();
    }
}
