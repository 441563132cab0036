/*
 * Graph action that runs TokenManager.WinBet as a coroutine and ends only after it finishes.
 */
using System.Collections;
using NodeCanvas.Framework;

namespace ParadoxNotion.Design
{
	[Name("Win Tokens")]
    public class WinTokenTask : ActionTask
	{
	
		protected override void OnExecute()
		{
			base.OnExecute();
			StartCoroutine(WinTokenBet());
		}

		private IEnumerator WinTokenBet()
		{
			yield return StartCoroutine(TokenManager.Instance.WinBet());
		
			EndAction();
		}
	}
}
