using UnityEngine;

// A group of lights under one object, switched on and off together by activating it (the 3D UI's default
// and action lights).
public class LightGroup : MonoBehaviour
{
}
