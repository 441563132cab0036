/// <summary>
/// Carries the order string given to its constructor.
/// </summary>
public class StimulusOrder : Stimulus {
  private string m_order = null;

  public StimulusOrder(string a_order) {
    m_order = a_order;
  }

  public string Order {
    get { return m_order; }
  }
}
