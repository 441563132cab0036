/*
 * Logs a message built by formatting m_log with the values of blackboard parameters, then ends at
 * once. The node label shows a preview, formatted with each parameter's text form instead of its
 * value.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;

[Name("Debug Log")]
public class DebugLogTask : ActionTask {
    [SerializeField, HideInInspector]
    public string m_log;

    [SerializeField, HideInInspector, IncludeParseVariables]
    public List<BBParameter> m_params = new List<BBParameter>();

    /// <summary>
    /// Assumes the owner implements IStringLibraryOwner; otherwise the as cast yields null before
    /// StringLibrary is read.
    /// </summary>
    private StringLibrary StringLibrary => (ownerSystem as IStringLibraryOwner).StringLibrary;

    public override IEnumerable<string> IconNames {
        get { yield return "task_debuglog"; }
    }

    protected override string info {
        get {
            string msg = "Debug Log";
            if(!string.IsNullOrEmpty(m_log)) {
                object[] pars = new object[m_params.Count];
                for(int i = 0; i < m_params.Count; ++i) {
                    pars[i] = m_params[i].ToString();
                }
                string s = string.Empty;
                try {
                    // A placeholder beyond the parameter count, such as {2} with two parameters,
                    // throws FormatException. It is caught so the label shows a red error.
                    s = string.Format(m_log, pars);
                } catch(System.Exception) {
                    s = "<color=#ff0000>Format Error</color>";
                }
                msg += "\n<i>" + s + "</i>";
            }
            return msg;
        }
    }

    protected override void OnExecute() {
        object[] pars = new object[m_params.Count];
        for (int i = 0; i < m_params.Count; ++i) {
            // Null values become the literal "NULL"; others pass through LocaliseParameter with
            // the owner's string library.
            object value = m_params[i].value;
            if(value != null) {
                pars[i] = LocalisationManager.Instance.LocaliseParameter(value, StringLibrary);
            }
            else {
                pars[i] = "NULL";
            }
        }
        string prefix = $"[DEBUG] ({ownerSystem}): ";
        // The owner is the log context only when it is a UnityEngine Object; otherwise the cast
        // gives null.
        Debug.Log(prefix + string.Format(m_log, pars), ownerSystem as Object);
        EndAction();
    }
}
