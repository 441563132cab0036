/*
 * Carries the ActionTeleportRatmanKing that raised this reaction stimulus, set once at
 * construction.
 */
using Fentera;

public class StimulusRatmanKingReaction : Stimulus {

  private ActionTeleportRatmanKing m_action = null;

  public StimulusRatmanKingReaction(ActionTeleportRatmanKing a_action) {
    m_action = a_action;
  }

  public ActionTeleportRatmanKing Action {
    get { return m_action; }
  }
}
