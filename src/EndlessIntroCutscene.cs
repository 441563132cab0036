/*
 * Runs the endless-mode intro as three coroutine phases. PreIntro hides the player's hand and the
 * hourglass controller, then spawns hourglass and oroborous props on the dealer's "Prop1" attach
 * node and a darkening light under this object. Play swaps the music, pushes the intro menu, sets
 * up world darkening and the intro camera, then waits on the dealer's EndlessIntro animation,
 * whose "swap", "vo" and "clean" events drive the prop swap, voice line and teardown. PostIntro
 * restores the earlier music and shows the hand. PreIntro must run before Play, because Clean
 * destroys the props PreIntro creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fentera.Environment;
using Fentera.EnvironmentalStates;
using Fentera.PostProcess;
using UnityEngine;

public class EndlessIntroCutscene : IntroCutscene
{
    /// <summary>
    /// Music for the cutscene; when null the current music is kept and m_prevMusic is not set, so
    /// PostIntro restores nothing.
    /// </summary>
    [SerializeField]
    private SoundSet m_music;

    [SerializeField]
    private GameObject m_hourglassPrefab;
    
    [SerializeField]
    private GameObject m_oroborousPrefab;

    [SerializeField]
    private GameObject m_worldDarkenLight;

    [SerializeField]
    private EnvironmentStateCaravanType m_defaultEnvironmentState;

    /// <summary>
    /// Created in PreIntro and destroyed in Clean, as are the next two props.
    /// </summary>
    private GameObject m_hourglassProp;

    private GameObject m_oroborousProp;

    private GameObject m_worldDarkenLightProp;
    
    /// <summary>
    /// Music that was playing before Play replaced it; set only when m_music is non-null.
    /// </summary>
    private SoundSet m_prevMusic;

    public override IEnumerator PreIntro()
    {
        DeckManager.Instance.HidePlayerHand(true, true);
        HourglassController.Instance.gameObject.SetActive(false);
           
        m_hourglassProp = ObjectUtils.Instantiate(m_hourglassPrefab, Dealer.Instance.Model.FindAttachNode("Prop1"), true);
        m_oroborousProp = ObjectUtils.Instantiate(m_oroborousPrefab, Dealer.Instance.Model.FindAttachNode("Prop1"), true);
        m_worldDarkenLightProp = ObjectUtils.Instantiate(m_worldDarkenLight, transform, true);
        // The oroborous stays hidden until the "swap" event hides the hourglass and shows it.
        m_oroborousProp.gameObject.SetActive(false);

        yield return null;
    }

    public override IEnumerator Play()
    {
        Debug.Log("[EIntro] Play");
        UIManager.Instance.TriggerEffect("endless_intro_start");
        
        if (m_music != null) {
            m_prevMusic = MusicManager.Instance.CurrentMusic;
            MusicManager.Instance.Replace(m_music);
        }

        Debug.Log("[EIntro] Push Menu");
        // PopAndPush is retried once per frame until it returns true.
        while (!MenuManager.Instance.PopAndPush(MenuManager.Instance.IntroMenu)) {
            yield return null;
        }

        // Waits out the menu transition before the camera and world setup below.
        while (MenuManager.Instance.IsTransitioning) {
            yield return null;
        }

        CardCamera cardCamera = CardCamera.Instance;
        // Darkening starts at 0.1 intensity; the "swap" event later fades it out over 4.
        WorldDarkenCaravan.Instance.FadeIntensity = 0.1f;
        WorldDarkenCaravan.Instance.enabled = true;
        CaravanEnvironmentStateManager.Instance.SetState(m_defaultEnvironmentState);

        GenericAnimatedCamera introCamera = CardCamera.Instance.EndlessIntroCamera;
        cardCamera.Add(introCamera);

        Debug.Log("[EIntro] Start Animations");
        UI3D.Instance.UICameraFade.FadeOut(2.0f);
        // The camera coroutine runs alongside; the dealer animation, not the camera, decides when
        // Play continues.
        StartCoroutine(introCamera.Play(this));

        yield return Dealer.Instance.PlayAnimationAndWait(Dealer.Animation.EndlessIntro, OnAnimationEvent);

        Debug.Log("[EIntro] Animation Complete");
        cardCamera.Remove(introCamera);
        // The map camera replaces the intro camera, and the intro menu is popped only after the
        // blend finishes.
        cardCamera.Add(CardCamera.Instance.MapCamera, 3, 0, false);

        yield return StartCoroutine(cardCamera.WaitForBlend());

        MenuManager.Instance.Pop(MenuManager.Instance.IntroMenu.Priority);
    }

    /// <summary>
    /// Dispatches on the event's string parameter; strings other than the three handled ones are
    /// ignored.
    /// </summary>
    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        switch (a_animationEvent.stringParameter)
        {
        case "swap":
            m_hourglassProp.gameObject.SetActive(false);
            m_oroborousProp.gameObject.SetActive(true);
            StartCoroutine(WorldDarkenCaravan.Instance.FadeOut(4));
            break;
        case "vo":
            Voice.Instance.PostTrigger(Voice.Trigger.DealerEndlessIntro);
            break;
        case "clean":
            Clean();
            break;
        }
    }

    /// <summary>
    /// Reverses PreIntro: it re-enables the hourglass controller and destroys all three props.
    /// </summary>
    private void Clean()
    {
        HourglassController.Instance.gameObject.SetActive(true);
        ObjectUtils.Destroy(m_hourglassProp.gameObject);
        ObjectUtils.Destroy(m_oroborousProp.gameObject);
        ObjectUtils.Destroy(m_worldDarkenLightProp.gameObject);
        UIManager.Instance.TriggerEffect("endless_intro_oroborous");
    }

    public override IEnumerator PostIntro()
    {
        if (m_prevMusic != null) {
            MusicManager.Instance.Replace(m_prevMusic);
        }

        DeckManager.Instance.ShowPlayerHand(false, false);
        yield return null;
    }
}
