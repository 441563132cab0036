/*
 * Pushes the agent FixedCamera onto the CardCamera and keeps the action running until the camera's
 * blend ends; with no agent the action ends at once.
 */
using System.Collections;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Camera")]
[Name("Add Fixed Camera")]
public class AddFixedCameraTask : ActionTask<FixedCamera> {
    protected override string info {
        get { return string.Format("Add FixedCamera {0}", agentInfo); }
    }

    protected override void OnExecute() {
        FixedCamera fixedCamera = agentObject;
        if (fixedCamera != null) {
            StartCoroutine(AddFixedCamera(fixedCamera));
        }
        else {
            EndAction();
        }
    }

    private IEnumerator AddFixedCamera(FixedCamera a_fixedCamera) {
        CardCamera cardCamera = CardCamera.Instance;
        cardCamera.Add(a_fixedCamera);
        // Waiting here holds the graph until the blend is over, so the tasks after it start from
        // the new view.
        yield return StartCoroutine(cardCamera.WaitForBlend());

        EndAction();
    }
}
