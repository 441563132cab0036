/*
 * Replaces the sibling UIWidget's material with the assigned one once, on Start.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class SwitchWidgetMaterial : MonoBehaviour
{
    [SerializeField]
    private Material m_material;

    private void Start()
    {
        GetComponent<UIWidget>().material = m_material;
    }
}
