/*
 * Removes the graph's owner from the current challenge's objective subscriptions when the owner is
 * an EventListener and a challenge exists. In every case the task ends synchronously.
 */
using Fentera;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Challenge")]
[Name("Unsubscribe Listener")]
public class UnsubscribeChallengeListenerTask : ActionTask
{
	public UnsubscribeChallengeListenerTask()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		EventListener eventListener = base.ownerSystem as EventListener;
		if (eventListener != null)
		{
			Challenge instance = Challenge.Instance;
			if (instance != null)
			{
				instance.UnsubscribeObjective(eventListener);
			}
		}
		base.EndAction();
	}
}
