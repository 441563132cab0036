/*
 * Each frame, shows the sprite named for the player's current combat tier, or entry 0 when there
 * is no player.
 */
using UnityEngine;

public class CombatHUDBanner : MonoBehaviour
{
    [SerializeField] private UISprite m_sprite;
    [SerializeField] private string[] m_spriteNames;

    void Update()
    {
        int tier = 0;

        if(PlayerController.Instance)
        {
            tier = PlayerController.Instance.Combat.CurrentTier;
        }
        
        m_sprite.spriteName = m_spriteNames[tier];
    }
}
