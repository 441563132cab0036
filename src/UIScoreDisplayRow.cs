using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of the score summary. Best-run values are shown plainly, and previous-run values are
/// marked against them.
/// </summary>
public class UIScoreDisplayRow : MonoBehaviour
{
	// Category we are displaying info for
	private ScoreCategoryEnum m_category;

	#region serialized fields
	[SerializeField] private UISprite m_rowSpriteIcon;
	[SerializeField] private UILabel m_rowTitleLabel;
	[SerializeField] private UIScoreDisplayDiff m_prevRunTallyDiff;
	[SerializeField] private UIScoreDisplayDiff m_bestRunTallyDiff;
	[SerializeField] private UIScoreDisplayDiff m_prevRunScoreDiff;
	[SerializeField] private UIScoreDisplayDiff m_bestRunScoreDiff;
	#endregion

	// Category we are displaying info for
	public ScoreCategoryEnum Category
	{
		get { return m_category; }
	}

	// Values currently shown in the row
	public int PrevRunTallyValue
	{
		// These read back from the diff displays, so they reflect the values from the last
		// SetData.
		get { return m_prevRunTallyDiff.Value; }
	}

	public int BestRunTallyValue
	{
		get { return m_bestRunTallyDiff.Value; }
	}

	public int PrevRunScoreValue
	{
		get { return m_prevRunScoreDiff.Value; }
	}

	public int BestRunScoreValue
	{
		get { return m_bestRunScoreDiff.Value; }
	}

	/************************************************************************/
	// Sets the category we are displaying
	public void SetCategory( ScoreCategoryEnum a_category )
	{
		m_category = a_category;
	}

	/************************************************************************/
	// Sets the row title and icon based on the passed in display properties
	public void SetAppearance( ScoreDisplayData.DisplayData a_displayData )
	{
		UIUtils.SetLabelText( m_rowTitleLabel, a_displayData.Title );
		m_rowSpriteIcon.spriteName = a_displayData.IconSprite;
	}
	
	/************************************************************************/
	// Set the score and tally for this run and the best run scores.
	//	Will automatically diff the similar scores and display appropriate icons
	public void SetData(  int a_prevTallyValue, int a_bestTallyValue, 
						  int a_prevScoreValue, int a_bestScoreValue )
	{
		// Set best run values first, since it's all comparison to that
		m_bestRunTallyDiff.Set(  a_bestTallyValue, UIScoreDisplayDiff.Change.NoChange );
		// Best-run displays always show NoChange because they are the baseline the previous run is
		// compared to.
		m_bestRunScoreDiff.Set(  a_bestScoreValue, UIScoreDisplayDiff.Change.NoChange );
		
		// Take the best run data and compare with prev and max values
		SetDiff( a_prevTallyValue, a_bestTallyValue, m_prevRunTallyDiff );
		SetDiff( a_prevScoreValue, a_bestScoreValue, m_prevRunScoreDiff );
	}

	/// <summary>
	/// Marks a value against the best. With a best of 100, a value of 80 is Negative, 120 is
	/// Positive, and 100 is NoChange.
	/// </summary>
	private void SetDiff( int a_value, int a_bestValue, UIScoreDisplayDiff a_scoreDisplay )
	{
		UIScoreDisplayDiff.Change change = UIScoreDisplayDiff.Change.NoChange;
		
		// Logic for diff
		if ( a_value < a_bestValue )
		{
			change = UIScoreDisplayDiff.Change.Negative;
		}
		else if ( a_value > a_bestValue )
		{
			change = UIScoreDisplayDiff.Change.Positive;
		}

		a_scoreDisplay.Set( a_value, change );
	}

	/************************************************************************/
	// Hide all the labels so stuff can be revealed when displaying the row
	public void InitForAnimation()
	{
		// All four are hidden here, and DisplayRow turns them back on.
		m_bestRunTallyDiff.gameObject.SetActive( false );
		m_prevRunTallyDiff.gameObject.SetActive( false );
		m_prevRunScoreDiff.gameObject.SetActive( false );
		m_bestRunScoreDiff.gameObject.SetActive( false );
	}
	
	/************************************************************************/
	// Show the row. Currently just shows everything with no animation
	public System.Collections.IEnumerator DisplayRow()
	{
		m_bestRunTallyDiff.gameObject.SetActive( true );
		m_prevRunTallyDiff.gameObject.SetActive( true );
		m_prevRunScoreDiff.gameObject.SetActive( true );
		m_bestRunScoreDiff.gameObject.SetActive( true );
		
		// A caller that yields on this waits half a second after the row appears, which spaces out
		// consecutive rows.
		yield return new WaitForSeconds( 0.5f );
	}
}
