/*
 * Writes a random integer into a result variable and ends. Min is inclusive and max is exclusive.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("✫ Blackboard")]
public class RandomInt : ActionTask {
    [SerializeField, HideInInspector]
    public BBParameter<int> m_result;

    [SerializeField, HideInInspector]
    public BBParameter<int> m_min = 0;

    [SerializeField, HideInInspector]
    public BBParameter<int> m_max = 0;

    /// <summary>
    /// Each unset parameter shows as a bold "?" placeholder.
    /// </summary>
    protected override string info {
        get {
            string minString = "<b>?</b>";
            if (m_min != null) {
                minString = m_min.ToString();
            }

            string maxString = "<b>?</b>";
            if (m_max != null) {
                maxString = m_max.ToString();
            }

            string resultString = "<b>?</b>";
            if (m_result != null) {
                resultString = m_result.ToString();
            }
            return string.Format("Store random int between {0} (inclusive) and {1} (exclusive) in {2}", minString, maxString, resultString);
        }
    }

    protected override void OnExecute() {
        // Unity's int Range excludes max: min 1 and max 4 yields 1, 2 or 3. Equal bounds return
        // min.
        int result = Random.Range(m_min.value, m_max.value);
        if (m_result != null) {
            m_result.value = result;
        }

        EndAction();
    }
}
