/*
 * Copies a blackboard int into a blackboard float through the implicit int-to-float conversion,
 * then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("✫ Blackboard")]
[Name("Int to Float")]
public class IntToFloatTask : ActionTask
{
  [SerializeField]
  [HideInInspector]
  public BBParameter<int> m_source = new BBParameter<int>();

  [SerializeField]
  [HideInInspector]
  public BBParameter<float> m_target = new BBParameter<float>();

  protected override void OnExecute()
  {
    m_target.value = m_source.value;
    EndAction();
  }
}
