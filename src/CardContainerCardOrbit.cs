/*
 * Tilts every card in the sibling CardContainer by the active InControl device's right stick. Each
 * frame the stick reading is eased, turned into a rotation and applied on top of the container's
 * own per-card rotation. Cards whose motion controller still has a target are skipped.
 */
using UnityEngine;

[RequireComponent(typeof(CardContainer))]
public class CardContainerCardOrbit : MonoBehaviour
{
    
    private CardContainer m_container = null;
    private Vector2 m_smoothStick = Vector2.zero;

    private void Start()
    {
        m_container = GetComponent<CardContainer>();
    }

    private void Update()
    {
        const float speed = 10.0f;
        if (m_container.Cards.Count <= 0)
            return;

        var device = InControl.InputManager.ActiveDevice;
        var stick = new Vector2(device.RightStickX, device.RightStickY);
        var diff = (stick - m_smoothStick);
        // This is exponential easing: each frame closes diff * deltaTime * 10 of the gap, so at 60
        // fps about a sixth of the remaining distance.
        var offset = (diff * Time.deltaTime) * speed;
        m_smoothStick += offset;

        const float maxX = 40f;
        const float maxY = 35f;

        // A full deflection of 1 gives up to 35 degrees about X and 40 about Z, with the sign
        // inverted.
        Quaternion smooth = Quaternion.Euler(m_smoothStick.y * -maxY, 0, m_smoothStick.x * -maxX);

        for (int i = 0; i < m_container.Cards.Count; i++)
        {
            var card = m_container.Cards[i];
            if (card.MotionController.HasTarget == false)
            {
                var cardRotation = m_container.GetCardRotation(card, m_container.Cards, i);
                card.transform.localRotation = smooth * cardRotation;
            }
        }
    }
}
