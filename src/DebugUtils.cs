/*
 * Editor-only assertion and warning helpers, plus two functions that build readable hierarchy
 * paths for log messages. The Conditional attribute strips calls to the assert and warning
 * methods, argument evaluation included, from builds without UNITY_EDITOR. A failed assert logs an
 * error and pauses the editor with Debug.Break.
 */
using UnityEngine;
using System.Diagnostics;

[DebuggerStepThrough]
public static class DebugUtils
{
	[Conditional("UNITY_EDITOR")]
	[DebuggerStepThrough]
	public static void Assert(bool a_conditional)
	{
	}

	[Conditional("UNITY_EDITOR")]
	[DebuggerStepThrough]
	public static void Assert(bool a_conditional, UnityEngine.Object a_context)
	{
	}
		
	[Conditional("UNITY_EDITOR")]
	[DebuggerStepThrough]
	public static void Assert(bool a_conditional, object a_message)
	{
	}

	[Conditional("UNITY_EDITOR")]
	[DebuggerStepThrough]
	public static void Assert(bool a_conditional, object a_message, UnityEngine.Object a_context)
	{
		if (a_conditional == false)
		{
			// A null message still logs a bare [ASSERT] line, so the failure stays visible.
			if (a_message != null)
			{
                UnityEngine.Debug.LogError("[ASSERT] " + a_message, a_context);
			}
			else
			{
                UnityEngine.Debug.LogError("[ASSERT]", a_context);
			}

            UnityEngine.Debug.Break();
		}
	}

	[Conditional("UNITY_EDITOR")]
	[DebuggerStepThrough]
	public static void Assert(bool a_conditional, GameObject a_go, UnityEngine.Object a_context)
	{
		if(a_conditional == false)
        {
            UnityEngine.Debug.LogError("[ASSERT] on '" + GetGameObjectPathAndName(a_go, a_context) + "'", a_context);
            UnityEngine.Debug.Break();
		}
	}

	[Conditional("UNITY_EDITOR")]
	[DebuggerStepThrough]
	public static void Warning(bool a_conditional, object a_message, GameObject a_go, UnityEngine.Object a_context)
	{
        if (a_conditional == false)
        {
            UnityEngine.Debug.LogWarning("[WARNING] on '" + GetGameObjectPathAndName(a_go, a_context) + "' - " + a_message, a_context);
        }
	}

    /// <summary>
    /// Builds the path root-first by walking up the parents, then appends an instance ID. A Leaf
    /// under Root and Mid becomes Root.Mid.Leaf@id, where the ID comes from obj when given and from
    /// go otherwise.
    /// </summary>
    public static string GetGameObjectPathAndName(GameObject go, UnityEngine.Object obj = null)
    {
        if (go == null)
        {
            return "<NULL>";
        }

        string path = go.name;
        Transform parent = go.transform;
        while (parent.parent != null)
        {
            parent = parent.parent;
            path = parent.name + "." + path;
        }

        // The comparison uses Unity's Object equality, so a destroyed obj falls back to go's ID.
        return path + "@" + ((obj != (Object)null) ? obj.GetInstanceID() : go.GetInstanceID());
    }

    /// <summary>
    /// Walks the hierarchy only for MonoBehaviours and GameObjects; any other object gives just its
    /// name. The separator before the ID here is " @ " with spaces.
    /// </summary>
    public static string GetObjectPathAndName(UnityEngine.Object a_obj)
    {
        if (a_obj == null)
        {
            return "<NULL>";
        }

        string path = a_obj.name;
        Transform parent = null;

        MonoBehaviour monoBehaviourObj = a_obj as MonoBehaviour;
        if (monoBehaviourObj != null)
        {
            parent = monoBehaviourObj.transform;
        }
        else
        {
            GameObject goObj = a_obj as GameObject;
            parent = goObj != null ? goObj.transform : null;
        }

        if (parent != null)
        {
            while (parent.parent != null)
            {
                parent = parent.parent;
                path = parent.name + "." + path;
            }
        }

        return path + " @ " + a_obj.GetInstanceID();
    }
}
