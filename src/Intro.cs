/*
 * Plays the main intro as a scene singleton. Setup enables depth of field on the UI camera, puts
 * the lantern in its intro state, spawns a sunset quad whose emission colour is driven through a
 * property block, and shows the registered intro items. Play then runs the dealer animation, a
 * delayed voice line, the attract card deal and the sun and depth-of-field fades at the same time,
 * while it waits on the intro camera before handing over to the map camera. The attract routines
 * deal challenge cards from a start container into the controller's container, and EndAttract and
 * TrailerStartAttract discard them back and destroy them. Setup must run before Play or SkipIntro,
 * since both use the quad it creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fentera.Environment;
using Fentera.EnvironmentalStates;
using Fentera.PostProcess;
using UnityEngine;
using UnityStandardAssets.CinematicEffects;

public class Intro : MonoBehaviour, ITransition
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so the last instance to wake wins; IntroItem polls
    /// this until it is set.
    /// </summary>
    private static Intro m_instance;

    [SerializeField]
    private Model m_sunsetQuadPrefab;

    /// <summary>
    /// HDR colours that FadeSun lerps between over m_sunsetLerpTime seconds.
    /// </summary>
    [SerializeField]
    [ColorUsage(true, true, 0f, 10f, 0.125f, 3f)]
    private Color m_sunsetStartColour;
	
    [SerializeField]
    [ColorUsage(true, true, 0f, 10f, 0.125f, 3f)]
    private Color m_sunsetEndColour;

    /// <summary>
    /// Cards are created here before dealing, and discards return here before
    /// CleanUpIntroductionCards destroys them.
    /// </summary>
    [SerializeField]
    private CardContainer m_introductionCardStartContainer;

    [SerializeField]
    private DealSequenceCardContainerController m_cardController;

    [SerializeField]
    private float m_sunsetLerpTime = 30f;

    [SerializeField]
    private float m_dofLerpTime = 10f;

    /// <summary>
    /// Seconds after Play starts before the Intro voice trigger is posted.
    /// </summary>
    [SerializeField]
    private float m_initialVoiceDelay = 7f;

    /// <summary>
    /// Looked up on the UI camera; when the camera has no DepthOfField, this is null and the
    /// depth-of-field steps are skipped.
    /// </summary>
    private DepthOfField m_dofComponent;

    private Renderer m_sunsetQuad;

    private MaterialPropertyBlock m_propertyBlock;

    /// <summary>
    /// Filled by IntroItem.Start and emptied by Clean.
    /// </summary>
    private List<IntroItem> m_introItems = new List<IntroItem>();

    public static Intro Instance
    {
        get { return m_instance; }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public void RegisterIntroItem(IntroItem a_item)
    {
        // The Contains check ignores repeat registrations of the same item.
        if (!m_introItems.Contains(a_item))
        {
            m_introItems.Add(a_item);
        }
    }

    public void DeRegisterIntroItem(IntroItem a_item)
    {
        m_introItems.Remove(a_item);
    }

    public void Setup()
    {
        SetupDoF();

        if(CaravanLantern.Instance != null){
            CaravanLantern.Instance.ToIntro(0);
        }

        // Only the first Renderer found among the spawned quad's children receives the colour.
        m_sunsetQuad = Instantiate(m_sunsetQuadPrefab).GetComponentInChildren<Renderer>();
        m_propertyBlock = new MaterialPropertyBlock();
        m_propertyBlock.SetColor("_EmissionColor", m_sunsetStartColour);
        m_sunsetQuad.SetPropertyBlock(m_propertyBlock);

        foreach (IntroItem introItem in m_introItems) {
            introItem.SetVisible(true);
        }
    }

    /// <summary>
    /// Cuts straight to the end state: depth of field off, sunset quad destroyed, and the same map
    /// camera call Play makes at its end.
    /// </summary>
    public void SkipIntro() {
        GameObject uiCameraGameObject = UI3D.Instance.UICamera.gameObject;
        m_dofComponent = uiCameraGameObject.GetComponent<DepthOfField>();

        if (m_dofComponent != null) {
            m_dofComponent.enabled = false;
        }

        Destroy(m_sunsetQuad.gameObject);
        CardCamera.Instance.Add(CardCamera.Instance.MapCamera, 0, 5, false);
    }

    public IEnumerator Play()
    {
        UIManager.Instance.TriggerEffect("intro_start");
        
        Dealer.Instance.PlayAnimation(Dealer.Animation.Intro);
        
        // Started but not awaited; it posts the voice after m_initialVoiceDelay.
        StartCoroutine(TriggerVoice());

        CardCamera cardCamera = CardCamera.Instance;
        GenericAnimatedCamera introCamera = cardCamera.IntroCamera;
        cardCamera.Add(introCamera);
       
        StartCoroutine(StartAttract());
        StartCoroutine(FadeSun());
       
        if (m_dofComponent != null) {
            StartCoroutine(FadeDoF());
        }

        // The intro camera sets how long Play lasts; the other coroutines keep running on this
        // component.
        yield return StartCoroutine(introCamera.Play(this));

        // One extra frame passes before the intro camera is removed.
        yield return null;
        cardCamera.Remove(introCamera);

        cardCamera.Add(CardCamera.Instance.MapCamera, 0, 5, false);

        if (CaravanLantern.Instance != null) {
			CaravanLantern.Instance.ToDefault(3);
		}
    }

    private IEnumerator TriggerVoice()
    {
        yield return new WaitForSeconds(m_initialVoiceDelay);
        Voice.Instance.PostTrigger(Voice.Trigger.Intro);
    }

    private IEnumerator FadeDoF()
    {
        var time = 0.0f;
        float totalTime = m_dofLerpTime;
        while (time < totalTime)
        {
            time += Time.deltaTime;

            // Far blur falls from 27 to 0, so with 10 s it reaches 13.5 at 5 s; Setup's 35 drops
            // to about 27 on the first frame, and Lerp clamps once time overshoots.
            var val = Mathf.Lerp(27f, 0f, time / totalTime);
            m_dofComponent.blur.farRadius = val;

            yield return null;
        }
        m_dofComponent.enabled = false;
    }

    private IEnumerator FadeSun()
    {
        float time = 0f;
        float totalTime = m_sunsetLerpTime;

        while (time < totalTime)
        {
            time += Time.deltaTime;

            // Color.Lerp clamps t at 1, so the last frame sets the end colour exactly before the
            // quad is destroyed.
            Color col = Color.Lerp(m_sunsetStartColour, m_sunsetEndColour, time / totalTime);
            m_propertyBlock.SetColor("_EmissionColor", col);
            m_sunsetQuad.SetPropertyBlock(m_propertyBlock);

            yield return null;
        }
        Destroy(m_sunsetQuad.gameObject);
    }

    private void SetupDoF()
    {
        GameObject uiCameraGameObject = UI3D.Instance.UICamera.gameObject;
        m_dofComponent = uiCameraGameObject.GetComponent<DepthOfField>();

        if (m_dofComponent != null)
        {
            m_dofComponent.enabled = true;
            m_dofComponent.blur.farRadius = 35f;
            m_dofComponent.blur.nearRadius = 0f;
            m_dofComponent.settings.quality = DepthOfField.QualityPreset.Medium;
        }
    }

    /// <summary>
    /// Restarts the attract loop for trailers: all coroutines on this component stop, including the
    /// fades, and every card is discarded with zero durations. The callback then deals again
    /// without the Attract animation or the 7 s wait.
    /// </summary>
    public void TrailerStartAttract()
    {
        CardBatchDeal.Data data = new CardBatchDeal.Data()
        {
            Cards = new List<Card>(m_cardController.Container.Cards),
            ToContainer = m_introductionCardStartContainer,
            MaxTotalDuration = 0,
            AccelerationRate = 0.98f,
            Direction = CardBatchDeal.Direction.BackToFront,
            OnDealAction = (Card c) => { m_cardController.RemoveCard(c); },
            Callback = CleanUpTrailerIntroCards,
            Interval = 0,
            Duration = 0,
        };

        StopAllCoroutines();
        Card.Discard(data);
    }

    private void CleanUpTrailerIntroCards(CardBatchDeal.Data a_data)
    {
        CleanUpIntroductionCards(a_data);
        StartCoroutine(DoTrailerStartAttract());
    }

    private IEnumerator DoTrailerStartAttract()
    {
        // The cast means the container's layout must be a LimitCardContainerLayout.
        LimitCardContainerLayout cardLimitLayout = m_cardController.Container.Layout as LimitCardContainerLayout;
        int cardLimit = cardLimitLayout.Limit;

        List<ChallengeCard> cards = ChallengeManager.Instance.ChallengeCardPrefabs.ToList();

        // With 20 prefabs and a limit of 8, this gives 12 fake cards, and the loop below creates 8
        // real ones.
        int fakeCardCount = Mathf.Max(0, cards.Count - cardLimit);

        cardLimitLayout.LayoutModel.SetFakeCardCount(fakeCardCount, m_cardController.Container.Cards);
        m_cardController.TotalCards = cards.Count;

        m_cardController.CardParticleWorld.RespawnAllParticles();

        var cardList = new List<Card>();

        for (int i = 0; i < cards.Count && i < cardLimit; i++) {
            Card card = Card.Create(cards[i], m_introductionCardStartContainer);
            cardList.Add(card);
        }
        
        m_cardController.AnimateToEnd();
            
        // Deals from the front of the list, one card every 0.5 s, with Arrange off.
        while (cardList.Count > 0) {
            Card card = cardList[0];
            Card.Deal(new Card.DealData()
            {
                Card = card,
                Arrange = false,
                ToContainer = m_cardController.Container
            });

            yield return new WaitForSeconds(0.5f);

            cardList.RemoveAt(0);
        }
        m_cardController.AddLoops();
    }

    /// <summary>
    /// Same deal as DoTrailerStartAttract, but it first plays the Attract animation and waits 7 s
    /// before dealing.
    /// </summary>
    public IEnumerator StartAttract()
    {
        Dealer.Instance.PlayAnimation(Dealer.Animation.Attract, null);
        
		LimitCardContainerLayout cardLimitLayout = m_cardController.Container.Layout as LimitCardContainerLayout;
		int cardLimit = cardLimitLayout.Limit;

		List<ChallengeCard> cards = ChallengeManager.Instance.ChallengeCardPrefabs.ToList();

        int fakeCardCount = Mathf.Max(0, cards.Count - cardLimit);

        cardLimitLayout.LayoutModel.SetFakeCardCount(fakeCardCount, m_cardController.Container.Cards);
        m_cardController.TotalCards = cards.Count;

        m_cardController.CardParticleWorld.RespawnAllParticles();

        var cardList = new List<Card>();

        for (int i = 0; i < cards.Count && i < cardLimit; i++) {
            Card card = Card.Create(cards[i], m_introductionCardStartContainer);
            cardList.Add(card);
        }

        yield return new WaitForSeconds(7);

        m_cardController.AnimateToEnd();
            
        while (cardList.Count > 0) {
            Card card = cardList[0];
            Card.Deal(new Card.DealData()
            {
                Card = card,
                Arrange = false,
                ToContainer = m_cardController.Container
            });

            yield return new WaitForSeconds(0.5f);

            cardList.RemoveAt(0);
        }
        m_cardController.AddLoops();
    }

    public void EndAttract()
    {
        // Discards back to front within at most 2 s and removes each card from the controller; the
        // callback destroys the returned cards, while the dealer plays CardsToTable at the same
        // time.
        CardBatchDeal.Data data = new CardBatchDeal.Data()
        {
            Cards = new List<Card>(m_cardController.Container.Cards),
            ToContainer = m_introductionCardStartContainer,
            MaxTotalDuration = 2f,
            AccelerationRate = 0.98f,
            Direction = CardBatchDeal.Direction.BackToFront,
            OnDealAction = (Card c) => { m_cardController.RemoveCard(c); },
            Callback = CleanUpIntroductionCards
        };

        Card.Discard(data);

        Dealer.Instance.PlayAnimation(Dealer.Animation.CardsToTable);
    }

    public void Clean()
    {
        // Unity defers Destroy, so each item's OnDestroy deregistration runs after this loop and
        // the Clear below.
        foreach (var introitem in m_introItems)
            introitem.Remove();

        m_introItems.Clear();
    }

    private void CleanUpIntroductionCards(CardBatchDeal.Data a_data)
    {
        // Takes index 0 until the container is empty, removing each card before destroying its
        // GameObject.
        while (m_introductionCardStartContainer.Cards.Count > 0)
        {
            Card card = m_introductionCardStartContainer.Cards[0];
            m_introductionCardStartContainer.RemoveCard(card);
            Destroy(card.gameObject);
        }
    }
    /// <summary>
    /// Fixed ITransition answers: the intro can never be skipped and can always proceed.
    /// </summary>
    public bool Skip
    {
        get { return false; }
    }

    public bool CanProceed 
    {
        get { return true; }
    }

    /// <summary>
    /// Uses scaled Time.time and finishes once at least a_time seconds have passed; zero or less
    /// finishes without yielding a frame.
    /// </summary>
    public IEnumerator WaitForSeconds(float a_time)
    {
        var time = Time.time;

        while((Time.time - time) < a_time){
            yield return null;
        }
    }
}
