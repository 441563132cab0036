/*
 * A single-instance panel that colours and textures itself from one of two serialized definitions
 * chosen by detail type, and hides when a subscribed event fires. Awake publishes the instance,
 * and Start waits frame by frame until EventManager exists before subscribing its listener. Any
 * trigger hides the panel and reports true to the caller's callback. m_currentDetail tracks what
 * is shown, so repeat Show calls for the same type do nothing until Hide resets it to None.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NodeCanvas.Framework;
using Fentera;

public class EncounterDetailUI : MonoBehaviour
{
    public enum EncounterDetailType
    {
        None,
        Shop,
        EndlessShop,
    }

    [System.Serializable]
    private struct EncounterDetailDef
    {
        public Texture2D Texture;
        public Color TextureColour;
        public Color Colour;
    }

    private static EncounterDetailUI m_instance;

    [Header( "Definitions" )]
    [SerializeField]
    private EncounterDetailDef m_shopDetailDefinition;
    [SerializeField]
    private EncounterDetailDef m_endlessShopDetailDefinition;

    [Header( "Event Listeners" )]
    [SerializeField] private SimpleEventListener m_simpleEventListener;

    [Header( "Components" )]
    [SerializeField] private Transition m_panelTransition;
    [SerializeField] private UISprite m_colourSprite;
    [SerializeField] private UITexture m_texture;
    [SerializeField] private IMenuTween m_textureTransition;

    private EncounterDetailType m_currentDetail = EncounterDetailType.None;
    private bool m_isVisible = false;

    public static EncounterDetailUI Instance { get { return m_instance; } }

    private IEnumerator Start()
    {
        // Start runs as a coroutine and polls once per frame, so subscription is delayed until
        // EventManager.Instance is set.
        while( EventManager.Instance == null ) { yield return null; }

        m_simpleEventListener.Init();
        m_simpleEventListener.OnHandleTrigger += OnEventTrigger;
        EventManager.Instance.Subscribe( m_simpleEventListener );
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        // The static reference is cleared only if it still points here, so a newer instance that
        // registered in its own Awake is not wiped.
        if (m_instance == this)
        {
            m_instance = null;
        }

        m_simpleEventListener.OnHandleTrigger -= OnEventTrigger;
    }

    private void OnEventTrigger( EventListener a_listener, Agent a_agent, System.Action<bool> a_callback )
    {
        Hide();
        if ( a_callback != null )
        {
            a_callback( true );
        }
    }

    public void Show( EncounterDetailType a_type )
    {
        // None, or any value without a case, leaves the panel unchanged.
        switch( a_type )
        {
            case EncounterDetailType.Shop:
                Show( a_type, m_shopDetailDefinition );
                break;
            case EncounterDetailType.EndlessShop:
                Show( a_type, m_endlessShopDetailDefinition );
                break;
        }
    }

    private void Show( EncounterDetailType a_type, EncounterDetailDef a_displayDefinition )
    {
        // Showing the type already on screen skips reapplying the definition and replaying the
        // show transition; after Hide the type is None, so the next Show of any type goes through.
        if( m_currentDetail == a_type )
        {
            return;
        }

        m_currentDetail = a_type;
        m_colourSprite.color = a_displayDefinition.Colour;
        m_texture.color = a_displayDefinition.TextureColour;
        m_texture.mainTexture = a_displayDefinition.Texture;
        m_panelTransition.SetAutoShow( 0.0f, false );
    }

    public void Hide()
    {
        m_panelTransition.SetAutoHide( false );
        m_currentDetail = EncounterDetailType.None;
    }
}
