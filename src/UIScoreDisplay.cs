using System.Collections;
using System.Collections.Generic;
using Fentera.Data;
using UnityEngine;

// The scoreboard: a row per score category comparing a run with the best run, and the totals. Closed through
// its buttons, which tell the listeners whether the player chose to restart the challenge.
public class UIScoreDisplay : MonoBehaviour
{
	public enum CloseAction
	{
		Close,
		Restart
	}

	public delegate void CloseEvent(CloseAction a_closeAction, UIScoreDisplay a_scoreDisplay);
	public event CloseEvent OnCloseEvent;

	#region serialized fields
	[SerializeField] private ScoreDisplayData m_displayData;
	[SerializeField] private UIScoreDisplayRow[] m_rows;
	[SerializeField] private UIScoreDisplayDiff m_totalDiff;
	[SerializeField] private UIScoreDisplayDiff m_bestTotalDiff;
	[SerializeField] private GameObject m_background;
	[SerializeField] private GameObject m_restartButton;
	[SerializeField] private GameObject m_preGameMessage;
	[SerializeField] private UISelectableGroup m_selectableGroup;
	#endregion

	private CompanionCard m_currentCompanion;

	// Shown before a challenge is played: the scores are the last run's, with a message saying so
	public bool PreGameMode { get; set; }

	// The companion of the run the scores are of, the one a restart plays with
	public CompanionCard CurrentCompanion
	{
		get { return m_currentCompanion; }
	}

	// A press on the restart button restarts the challenge, on another of the dialog's buttons closes it
	private void Awake()
	{
		m_selectableGroup.SelectAction = s => Close(s.gameObject == m_restartButton ? CloseAction.Restart : CloseAction.Close);
	}

	public void SetBackground(bool a_show)
	{
		m_background.SetActive(a_show);
	}

	// Fills the rows with the run's and the best run's scores; at the end of a run the player may restart,
	// and the rows are hidden until AnimateScoreboard reveals them
	public void DisplayScores(ScoreData a_scores, ScoreData a_highScore, bool a_isRunEnd, bool a_animate)
	{
		// Only an ended run with a live Player keeps a companion; otherwise it is cleared, so a
		// restart has none.
		m_currentCompanion = a_isRunEnd && Player.Instance != null ? Player.Instance.CompanionCard : null;
		m_restartButton.SetActive(a_isRunEnd);
		m_preGameMessage.SetActive(PreGameMode);

		// Bounded by both arrays: rows beyond the display data, or data beyond the rows, are left
		// as they were.
		for (int i = 0; i < m_rows.Length && i < m_displayData.ScoreItemData.Length; i++)
		{
			ScoreCategoryEnum category = m_displayData.ScoreItemData[i].Type;
			// A null score set or a missing category gives an empty list rather than null.
			List<ScoreItemData> items = GetItems(a_scores, category);
			List<ScoreItemData> bestItems = GetItems(a_highScore, category);

			UIScoreDisplayRow row = m_rows[i];
			row.SetCategory(category);
			row.SetAppearance(m_displayData.ScoreItemData[i].Display);
			row.SetData(items.Count, bestItems.Count, ScoreUtils.CalculateCategoryTotal(items), ScoreUtils.CalculateCategoryTotal(bestItems));
			if (a_animate)
			{
				row.InitForAnimation();
			}
		}

		// A missing score set counts as 0. The run's arrow compares with the best, so 120 against
		// 150 gives Negative, and equal totals show none.
		int total = a_scores != null ? ScoreUtils.CalculateTotal(a_scores) : 0;
		int bestTotal = a_highScore != null ? ScoreUtils.CalculateTotal(a_highScore) : 0;
		m_bestTotalDiff.Set(bestTotal, UIScoreDisplayDiff.Change.NoChange);
		m_totalDiff.Set(total, total < bestTotal ? UIScoreDisplayDiff.Change.Negative : (total > bestTotal ? UIScoreDisplayDiff.Change.Positive : UIScoreDisplayDiff.Change.NoChange));
	}

	public void AnimateScoreboard()
	{
		StartCoroutine(RevealRows());
	}

	public void SelectDialog()
	{
		UISelection.TrySetGroup(m_selectableGroup, true);
	}

	// Called by the dialog's buttons; the dialog gives the selection back
	public void Close(CloseAction a_closeAction)
	{
		// Cleared so a later DisplayScores shows no pre-game message unless the mode is set again.
		PreGameMode = false;
		UISelection.TryClearGroup(m_selectableGroup);
		if (OnCloseEvent != null)
		{
			OnCloseEvent(a_closeAction, this);
		}
	}

	private IEnumerator RevealRows()
	{
		for (int i = 0; i < m_rows.Length; i++)
		{
			// Each row's reveal finishes before the next one starts.
			yield return StartCoroutine(m_rows[i].DisplayRow());
		}
		// The rows revealed, the dialog takes the selection (its close button hovered) for the pad
		SelectDialog();
	}

	private static List<ScoreItemData> GetItems(ScoreData a_scores, ScoreCategoryEnum a_category)
	{
		List<ScoreItemData> items;
		// Scores are keyed by the category's int value.
		if (a_scores != null && a_scores.Scores.TryGetValue((int)a_category, out items))
		{
			return items;
		}
		return new List<ScoreItemData>();
	}
}
