/*
 * Applies the player's hair colour to this renderer through a MaterialPropertyBlock. It runs on
 * enable and whenever TriggerUpdate raises the static DebugUpdateHair event. Each instance
 * subscribes in Awake and unsubscribes in OnDestroy.
 */
using System;
using UnityEngine;

public class PlayerHairColour : MonoBehaviour
{

    public static event Action DebugUpdateHair;

    MaterialPropertyBlock m_block;

    Renderer m_renderer;

    void Awake()
    {
        m_renderer = GetComponent<Renderer>();
        DebugUpdateHair += HandleDebugUpdateHair;
    }

    void OnDestroy()
    {
        DebugUpdateHair -= HandleDebugUpdateHair;
    }

    public static void TriggerUpdate()
    {
        if(DebugUpdateHair!=null) { DebugUpdateHair(); }
    }

    void HandleDebugUpdateHair()
    {
        Apply();
    }

    void OnEnable()
    {
        Apply();
    }

    public void Apply()
    {
        int hairColour = Player.Instance.Customisation.HairColour;
        Apply(hairColour);
    }

    public void Apply(int a_specificColour)
    {
        // The colour is resolved even when there is no renderer.
        var hairColour = Player.Instance.Customisation.GetHairColourForIndex(a_specificColour);

        if(m_renderer)
        {
            // One block is reused per instance; property blocks change this renderer without
            // touching the shared material.
            if(m_block == null) m_block = new MaterialPropertyBlock();
            hairColour.UpdateMaterial(m_block);
            m_renderer.SetPropertyBlock(m_block);
        }
    }
}
