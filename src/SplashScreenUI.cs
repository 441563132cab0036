/*
 * Shows a splash through a singleton menu. DisplaySplash is a coroutine: it loads a texture from
 * an asset bundle, sizes the UITexture to it and sets the title. It then pushes the menu, fires a
 * sting effect and a voice trigger, holds for the given duration, transitions out and pops the
 * menu. IsVisible is true from the accepted push to the accepted pop.
 */
using System.Collections;
using UnityEngine;

public class SplashScreenUI : MonoBehaviour
{
    [System.Serializable]
    public struct SplashData
    {
        [AssetBundleLink( typeof( Texture ), "challengesplash" )]
        public string FirstTimeSplashImage;
        public string Sting;
        public StringLink Title;
    }
    [UnityEngine.SerializeField]
    private UITexture m_texture;

    [UnityEngine.SerializeField]
    private UILabel m_label;

    private Menu m_menu;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null until an instance wakes and after
    /// it is destroyed; a later instance replaces an earlier one.
    /// </summary>
    private static SplashScreenUI m_instance;

    private VoiceClip m_dealerVoiceClip;

    public static SplashScreenUI Instance
    {
        get
        {
            return m_instance;
        }
    }

    public VoiceClip DealerVoiceClip
    {
        get
        {
            return m_dealerVoiceClip;
        }
    }

    public bool IsVisible
    {
        get;
        private set;
    }

    public void Awake()
    {
        m_instance = this;

        m_menu = GetComponent<Menu>();
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public IEnumerator DisplaySplash( SplashData a_data, StringLibrary a_stringLibrary, float a_duration, VoiceClip a_dealerVoiceClip )
    {
        var transition = GetComponentInChildren<Transition>();

        // Load the texture and update the size of the UITexture
        var image = AssetBundleManager.Instance.LoadAsset<Texture>( a_data.FirstTimeSplashImage );
        m_texture.mainTexture = image;
        m_texture.width = image.width;
        m_texture.height = image.height;

        UIUtils.SetLabelText( m_label, a_data.Title, a_stringLibrary );

        transition.SetMenuShow( 0.0f );

        // Push returns false until the menu can be pushed, so the coroutine retries every frame.
        while( !MenuManager.Instance.Push( m_menu ) )
        {
            yield return null;
        }

        IsVisible = true;

        // The voice clip is stored before the voice trigger is posted.
        m_dealerVoiceClip = a_dealerVoiceClip;

        UIManager.Instance.TriggerEffect( a_data.Sting );
        Voice.Instance.PostTrigger( Voice.Trigger.ChallengeSplash );

        while( transition.IsTransitioning )
        {
            yield return null;
        }

        yield return new WaitForSeconds( a_duration );

        transition.SetMenuHide();
        while( transition.IsTransitioning )
        {
            yield return null;
        }

        // Pops by the menu's priority, retrying each frame until the pop is accepted.
        while( !MenuManager.Instance.Pop( m_menu.Priority ) )
        {
            yield return null;
        }

        IsVisible = false;
    }
}
