/*
 * Declares empty Awake and LateUpdate callbacks and holds no state.
 */
using UnityEngine;

public class ClothTimeScaleFix : MonoBehaviour
{
    void Awake()
    {
    }

    void LateUpdate()
    {
    }
}
