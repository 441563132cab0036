/*
 * Spends the challenge's eat amount of fuel one unit at a time, then ends from the eat callback;
 * with too little fuel nothing is spent and it ends at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Eat")]
[Category("Player")]
public class EatTask : ActionTask
{
	protected override void OnExecute()
	{
		Player player = Player.Instance;
		int eatAmount = Challenge.Instance.EatAmount;
		if (player.Fuel.Get() >= eatAmount)
		{
			for (int i = 0; i < eatAmount; ++i)
			{
				player.UseFuel();
			}
			
			player.Eat(OnEatComplete);
		}
		else
		{
			OnEatComplete();
		}
	}
	
	private void OnEatComplete()
	{
		EndAction();
	}
}
