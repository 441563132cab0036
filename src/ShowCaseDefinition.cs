/*
 * Chooses the camera and light rig used to show a card. Brimstone cards get their own camera and
 * rig, each falling back to the default when unset, and every other rarity gets the defaults.
 */
using UnityEngine;


public class ShowCaseDefinition : MonoBehaviour
{
	/*************
	 * VARIABLES *
	 *************/
	[SerializeField] private AnimatedCamera m_camera;
	[SerializeField] private AnimatedCamera m_brimstoneCamera;
	[SerializeField] private ShowCaseLightRig m_lightRig;
	[SerializeField] private ShowCaseLightRig m_brimstoneLightRig;



	/**************
	 * PUBLIC API *
	 **************/
	public void GetVariables( Card a_card, out AnimatedCamera a_camera, out ShowCaseLightRig a_lightRig )
	{
		CardRarity rarity = a_card.Rarity;
		switch ( rarity )
		{
			case CardRarity.Brimstone:
				a_camera = ( m_brimstoneCamera != null ) ? m_brimstoneCamera : m_camera;
				a_lightRig = ( m_brimstoneLightRig != null ) ? m_brimstoneLightRig : m_lightRig;
				break;

			default:
				a_camera = m_camera;
				a_lightRig = m_lightRig;
				break;
		}
	}
}
