/// <summary>
/// A stimulus with no data whose priority is the base plus 50, giving 100.
/// </summary>
public class StimulusDeath : Stimulus {
  public StimulusDeath() {
  }

  public override int Priority {
    get { return base.Priority + 50; }
  }
}
