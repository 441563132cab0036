/*
 * After a delay, sets every listed transform's GameObject active or inactive and resets its scale
 * to one.
 */
using UnityEngine;

public class DebugSetActive : MonoBehaviour
{
    public Transform[] targets;
    public bool isActive = true;
    public float delay = 1.0f;

    void Awake () {
        // Invoke finds the method by name, so renaming SetTargetsActive silently stops the call.
        Invoke("SetTargetsActive", delay);
    }

    void SetTargetsActive () {
        for (int i = 0; i < targets.Length; i++) {
            targets[i].gameObject.SetActive(isActive);
            targets[i].localScale = Vector3.one;
        }
    }
}
