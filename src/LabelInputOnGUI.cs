using UnityEngine;

#if USING_BUG_REPORT && !DISABLE_BUG_REPORTS
using Fentera.BugReporter;
#endif // USING_BUG_REPORT && !DISABLE_BUG_REPORTS

[RequireComponent(typeof(LabelInput))]
public class LabelInputOnGUI : MonoBehaviour
{
	[System.NonSerialized]
	private LabelInput mInput;

	#if USING_BUG_REPORT && !DISABLE_BUG_REPORTS

	private void Awake()
	{
		mInput = GetComponent<LabelInput>();
	}

	private void OnGUI()
	{
		if (Event.current.rawType == EventType.KeyDown)
		{
			mInput.ProcessEvent(Event.current);
		}
	}

	#endif // USING_BUG_REPORT && !DISABLE_BUG_REPORTS
}
