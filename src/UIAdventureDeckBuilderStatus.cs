/*
 * Base panel that shows a deck builder mode's title and description, subscribes to the mode's
 * updates while shown, and passes show, hide and refresh to virtual hooks for subclasses. The
 * hooks receive the stored mode, which Show sets and Hide clears to null, so Refresh expects a
 * prior Show.
 */
using UnityEngine;

public abstract class UIAdventureDeckBuilderStatus : MonoBehaviour {
	[SerializeField] Transition m_transition = null;
	[SerializeField] UILabel m_titleLabel = null;
	[SerializeField] UILabel m_descriptionLabel = null;

	AdventureDeckBuilderMode m_mode = null;

	public void Show(AdventureDeckBuilderMode a_mode)
	{
		m_mode = a_mode;

		UIUtils.SetLabelText(m_titleLabel, m_mode.Title);
		UIUtils.SetLabelText(m_descriptionLabel, m_mode.Description);

		m_mode.OnUpdated += OnModeUpdated;
		OnShow(m_mode);

		m_transition.SetAutoShow();
	}
	protected virtual void OnShow(AdventureDeckBuilderMode a_mode){}

	public void Hide()
	{
		if(m_mode != null)
		{
			m_mode.OnUpdated -= OnModeUpdated;
		}
		// OnHide receives the mode before it is cleared, and receives null if Hide runs without a
		// prior Show.
		OnHide(m_mode);
		m_mode = null;
		m_transition.SetAutoHide(false);
	}
	protected virtual void OnHide(AdventureDeckBuilderMode a_mode){}

	public void Refresh()
	{
		OnRefresh(m_mode);
	}
	protected virtual void OnRefresh(AdventureDeckBuilderMode a_mode){}

	void OnModeUpdated(AdventureDeckBuilderMode a_mode)
	{
		Refresh();
	}
}
