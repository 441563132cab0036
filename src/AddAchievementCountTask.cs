/*
 * A graph action task that, when run, hands its id and amount to whatever handler is attached to
 * the static OnAchievementCount delegate and then ends. The amount defaults to 1.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

// Counts m_value towards the achievements that count the action m_id (Achievement_ActionGlobalCount and the like).
[Name("Add Achievement Count")]
[Category("Achievements")]
public class AddAchievementCountTask : ActionTask
{
    public delegate void AchievementCountDelegate(string a_id, int a_value);
    public static AchievementCountDelegate OnAchievementCount;

    [SerializeField, HideInInspector]
    public BBParameter<string> m_id = new BBParameter<string>();

    [SerializeField, HideInInspector]
    public BBParameter<int> m_value = new BBParameter<int>(1);

    protected override string info
    {
        get { return "Add " + m_value + " to achievement count " + m_id; }
    }

    protected override void OnExecute()
    {
        // The delegate is static, so one subscriber hears every instance. With no subscriber the
        // count is dropped, but EndAction still runs, so the task finishes in the same call either
        // way.
        if (OnAchievementCount != null)
        {
            OnAchievementCount(m_id.value, m_value.value);
        }
        EndAction();
    }
}
