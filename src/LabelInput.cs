using UnityEngine;

// The text field of the bug report form: a label the tester types into. The key events it is fed come from
// LabelInputOnGUI, in builds made with bug reports only.
[RequireComponent(typeof(UILabel))]
public class LabelInput : MonoBehaviour
{
}
