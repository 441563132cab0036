using System.Linq;
using NodeCanvas.Framework;

/// <summary>
/// Checks of an encounter's tasks against the encounter prefab they are part of.
/// </summary>
public static class TaskValidation
{
    #region Methods

    // An action node's action: a task that has its own check answers it, any other is checked here.
    public static string StringBBValidate(this ActionTask a_task, Encounter a_encounterPrefab)
    {
        // Announcement tasks run their own check, so they skip the generic string-parameter scan
        // below.
        QueueAnnouncementTask announcementTask = a_task as QueueAnnouncementTask;
        if (announcementTask != null)
        {
            return announcementTask.StringBBValidate(a_encounterPrefab);
        }
        return ValidateStringBBParameters(a_task, a_encounterPrefab);
    }

    // Names each string parameter of the task that reads a blackboard variable which the encounter's blackboard
    // lacks; empty when every one is found.
    public static string ValidateStringBBParameters(Task a_task, Encounter a_encounterPrefab)
    {
        // With no prefab the blackboard stays null, and every blackboard-bound string parameter is
        // then reported as missing.
        IBlackboard blackboard = a_encounterPrefab != null ? a_encounterPrefab.blackboard : null;
        // Only string parameters that are bound to the blackboard and not set to none are checked.
        var missing = BBParameterEnumerator.GetParameters(a_task)
            .Where(p => p.varType == typeof(string) && p.useBlackboard && !p.isNone)
            .Where(p => blackboard == null || blackboard.GetVariable(p.name, typeof(string)) == null)
            .Select(p => "String variable '" + p.name + "' is not on the encounter's blackboard");
        // Messages are joined with single spaces; when nothing is missing the result is an empty
        // string.
        return string.Join(" ", missing);
    }

    #endregion Methods
}
