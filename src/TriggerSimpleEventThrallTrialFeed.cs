/*
 * Editor-listed trigger task that fires SimpleEventThrallTrialFeed with an integer amount.
 */
using Fentera;
using ParadoxNotion.Design;

[Name("Trigger ThrallTrialFeed (SimpleEvent)")]
[Category("Events")]
public class TriggerSimpleEventThrallTrialFeed : TriggerEventIntTask<SimpleEventThrallTrialFeed>
{
	public TriggerSimpleEventThrallTrialFeed()
	{
	}
}
