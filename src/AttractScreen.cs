/*
 * Runs the attract screen: ShowButton makes the start button selectable and locks UI selection to
 * this screen's group, and a click starts the DoOnClick coroutine. That coroutine deals the
 * attract cards into the starting deck, hides the button, plays the dealer animation, voice
 * trigger and new music, then waits for the deal to finish. Only then does it take the dealt cards
 * out of the attract card controller, hide both panels, remove the attract camera and switch the
 * game to the challenge map state.
 */
using UnityEngine;
using System.Collections;


public class AttractScreen : MonoBehaviour 
{
    [SerializeField]
    AttractCardContainerController m_cardController;


    [SerializeField]
    Transition m_topPanelTransition;


    [SerializeField]
    Transition m_bottomPanelTransition;


    [SerializeField]
    Transition m_buttonTransition;
    

    [SerializeField]
    UISelectable m_selectable;


    [SerializeField]
    SoundSet m_music;


    public UISelectable Selectable
    {
        get { return m_selectable; }
    }


    /// <summary>
    /// Looked up with GetComponent on every access, so a UISelectableGroup must sit on this same
    /// GameObject.
    /// </summary>
    UISelectableGroup SelectableGroup
    {
        get { return GetComponent<UISelectableGroup>(); }
    }


    Menu Menu
    {
        get { return transform.GetParent<Menu>(); }
    }


    public void ShowButton()
    {
        m_buttonTransition.SetAutoShow(0.5f, false);
        m_selectable.SelectAction = (s) => OnClick();
        m_selectable.IsSelectable = true;

        // The group is unlocked first so TrySetGroup can make it current, and it is locked again
        // only if it did become the current group.
        UISelection.UnlockGroup(SelectableGroup);
        if (UISelection.TrySetGroup(SelectableGroup, false))
        {
            UISelection.LockGroup(SelectableGroup);
        }
    }


    void OnClick()
    {
        StartCoroutine(DoOnClick());
    }

    IEnumerator DoOnClick()
    {
        m_selectable.IsSelectable = false;
        UISelection.TryClearHover(m_selectable);
        UISelection.UnlockGroup(m_selectable);

        //Set the card pool container to contain the selected cards.
        CardContainer cardPool = DeckManager.Instance.StartingDeck;
        // The fake card count moves from the attract layout to the pool layout, and the attract
        // layout is zeroed; for example a count of 5 becomes 5 on the pool and 0 here.
        cardPool.Layout.LayoutModel.SetFakeCardCount(m_cardController.Container.Layout.LayoutModel.FakeCardCount, cardPool.Cards);
        m_cardController.Container.Layout.LayoutModel.SetFakeCardCount(0, m_cardController.Cards);


        //Deal the cards to the Card Pool
        System.Collections.Generic.List<Card> cards = new System.Collections.Generic.List<Card>(m_cardController.Container.Cards);
        // The deal and the removal loop below both use this copied list, so the same cards are
        // removed that were dealt, even if the container's own list changes meanwhile.
        CardBatchDeal.Data dealData = new CardBatchDeal.Data{ Cards = cards,
                                                              ToContainer = cardPool,
                                                              MaxTotalDuration = 2.0f,
                                                              Direction = CardBatchDeal.Direction.BackToFront };

        CardBatchDeal batchDeal = Card.Deal(dealData);

        // Hide the button
        m_buttonTransition.SetAutoHide(true);
        m_selectable.SelectAction = null;

        Dealer.Instance.PlayAnimation(Dealer.Animation.CardsToTable);

        Voice.Instance.PostTrigger(Voice.Trigger.Start);
        MusicManager.Instance.Replace(m_music);

        yield return new WaitForSeconds(0.4f);

        // Polled once per frame after the fixed 0.4 second wait; the panels hide only once every
        // card has arrived.
        while (!batchDeal.Done)
        {
            yield return null;
        }
        
        for (int i = 0; i < cards.Count; i++)
        {
            m_cardController.RemoveCard(cards[i]);
        }

        m_topPanelTransition.SetAutoHide(false);
        m_bottomPanelTransition.SetAutoHide(false);

        yield return new WaitForSeconds(0.25f);

        // The attract camera is removed before the state switch.
        CardCamera.Instance.Remove(CardCamera.Instance.AttractCamera);
        Game.Instance.SetActiveGameState<GameState_ChallengeMap>();
    }
}
