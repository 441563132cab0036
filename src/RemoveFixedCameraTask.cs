/*
 * Removes a fixed camera from the card camera and waits for the camera blend to finish before
 * ending.
 */
using System.Collections;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Camera")]
[Name("Remove Fixed Camera")]
public class RemoveFixedCameraTask : ActionTask<FixedCamera> {
    protected override string info {
        get { return string.Format("Remove FixedCamera {0}", agentInfo); }
    }

    protected override void OnExecute() {
        FixedCamera fixedCamera = agentObject;
        if (fixedCamera != null) {
            // The coroutine keeps the action running until the blend finishes.
            StartCoroutine(RemoveFixedCamera(fixedCamera));
        }
        else {
            // With no camera there is nothing to blend, so the action ends at once.
            OnBlendComplete();
        }
    }

    private IEnumerator RemoveFixedCamera(FixedCamera a_fixedCamera) {
        CardCamera cardCamera = CardCamera.Instance;
        // Removing first starts the blend that WaitForBlend then waits out.
        cardCamera.Remove(a_fixedCamera);
        yield return StartCoroutine(cardCamera.WaitForBlend());

        OnBlendComplete();
    }

    private void OnBlendComplete() {
        EndAction();
    }
}
