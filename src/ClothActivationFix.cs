/*
 * Clears the cloth's accumulated transform motion whenever the object is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(Cloth))]
public class ClothActivationFix : MonoBehaviour
{
    void OnEnable()
    {
        Cloth cloth = GetComponent<Cloth>();
        cloth.ClearTransformMotion();
    }
}
