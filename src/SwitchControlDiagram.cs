/*
 * ControlDiagram variant with three alternative layout objects. When elements are collected, it
 * shows only the default layout, hides the other two and takes elements from the default layout
 * alone. A controller refresh logs the element count and then runs the base matching over those
 * elements.
 */
using UnityEngine;
using InControl;
using Fentera;

public class SwitchControlDiagram : ControlDiagram
{
	[SerializeField]
	private GameObject m_defaultLayout;

	[SerializeField]
	private GameObject m_joyconLayout;

	[SerializeField]
	private GameObject m_proLayout;

	private GameObject m_currentLayout;

    protected override void PopulateControlElements()
    {
        m_joyconLayout.SetActive(false);
        m_proLayout.SetActive(false);
		m_defaultLayout.SetActive(true);
        m_currentLayout = m_defaultLayout;
        m_controlElements = m_currentLayout.GetComponentsInChildren<ControlDiagramElement>(true);
    }

    protected override void RefreshController()
	{
        Debug.Log(m_controlElements.Length + " control elements");

        base.RefreshController();
	}
}
