/*
 * Turns the highlight effect on or off for one nav bar button, chosen by tag, through the 2D UI,
 * and ends at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Highlight Nav Bar Button")]
public class HighlightNavBarTask : ActionTask
{
  [SerializeField]
  [HideInInspector]
  public NavBarControl.NavElementTag m_buttonType;

  [SerializeField]
  [HideInInspector]
  public BBParameter<bool> m_highlight = new BBParameter<bool>();


  /// <summary>
  /// The summary reads the flag's current value, so it shows "show" or "hide" depending on the
  /// bound value when it is drawn.
  /// </summary>
  protected override string info
    => string.Format("{0} highlight effect on {1} button",
                     m_highlight.value ? "show" : "hide",
                     m_buttonType);

  protected override void OnExecute()
  {
    UI2D.Instance.HighlightNavBarElement(m_buttonType, m_highlight.value);
    EndAction();
  }
}
