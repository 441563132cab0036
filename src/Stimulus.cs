/*
 * Base for the stimulus types; each has Priority 50 unless overridden.
 */
using System;

[Serializable]
public abstract class Stimulus {
  public enum Mode {
    None,
    Exclusive,
    Mixed
  }

  protected Stimulus() {
  }

  public virtual int Priority {
    get { return 50; }
  }

  /// <summary>
  /// Two None stay None and two Exclusive stay Exclusive; any other pair, such as None with
  /// Exclusive, gives Mixed.
  /// </summary>
  public static Mode CombineModes(Mode a_lhs, Mode a_rhs) {
    if (a_lhs == Mode.None && a_rhs == Mode.None) {
      return Mode.None;
    }
    if (a_lhs == Mode.Exclusive && a_rhs == Mode.Exclusive) {
      return Mode.Exclusive;
    }
    return Mode.Mixed;
  }
}
