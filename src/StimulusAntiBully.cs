/// <summary>
/// Carries the action that raised an anti-bully stimulus, set once at construction.
/// </summary>
public class StimulusAntiBully : Stimulus {
  private Fentera.Action m_action = null;

  public StimulusAntiBully(Fentera.Action a_action) {
    m_action = a_action;
  }

  public Fentera.Action Action {
    get { return m_action; }
  }
}
