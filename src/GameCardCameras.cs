/*
 * Exposes the cameras held by the CardCamera singleton as instance properties. It reads
 * CardCamera.Instance on every access instead of caching it, so a camera replaced there is seen at
 * once, and CardCamera.Instance must exist whenever one is read.
 */
using UnityEngine;

public class GameCardCameras : MonoBehaviour {
    /// <summary>
    /// Each property is a plain pass-through with no setter or null check.
    /// </summary>
    public FixedCamera MapCamera{
        get {
            return CardCamera.Instance.MapCamera;
        }
    }

    public FixedCamera RevealCamera {
        get {
            return CardCamera.Instance.RevealCamera;
        }
    }

    public FixedCamera WheelCamera {
        get {
            return CardCamera.Instance.WheelCamera;
        }
    }

    public FixedCamera PendulumCamera {
        get {
            return CardCamera.Instance.PendulumCamera;
        }
    }

    public FixedCamera DiceCamera {
        get {
            return CardCamera.Instance.DiceCamera;
        }
    }

    public FixedCamera DiceSelectCamera {
        get {
            return CardCamera.Instance.DiceSelectCamera;
        }
    }

    public FixedCamera DiceCardZoomCamera {
        get {
            return CardCamera.Instance.DiceCardZoomCamera;
        }
    }
}
