/// <summary>
/// A stimulus with no data; its type alone carries the meaning, at base priority.
/// </summary>
public class StimulusBossArena : Stimulus {
  public StimulusBossArena() {
  }
}
