/*
 * When this task's card is the encounter's current card, waits for a token bet to finish;
 * otherwise ends the action at once.
 */
using ParadoxNotion.Design;
using System.Collections;

[Name("Bet Token")]
public class BetTokenTask : ActionTaskCard
{
	protected override void OnExecute()
	{
		base.OnExecute();
		StartCoroutine(BetToken());
	}

	private IEnumerator BetToken()
	{
		if (Card == Encounter.Instance.Card)
		{
			yield return StartCoroutine(TokenManager.Instance.PlaceAndWaitForBet(Card, true));
		}

		EndAction();
	}
}
