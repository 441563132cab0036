/*
 * Editor-listed trigger task that fires CardEventThrallTrialFeed with an integer amount.
 */
using Fentera;
using ParadoxNotion.Design;

[Name("Trigger ThrallTrialFeed (CardEvent)")]
[Category("Events")]
public class TriggerCardEventThrallTrialFeedTask : TriggerEventIntTask<CardEventThrallTrialFeed>
{
	public TriggerCardEventThrallTrialFeedTask()
	{
	}
}
