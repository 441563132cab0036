/*
 * Shows at most one of four tooltips while cards in the add and remove browsers are hovered, and
 * slides the whole set sideways to sit over the hovered card. Start subscribes to the browsers'
 * events. Each hover handler picks a tooltip and calls SetTooltip, which shows that tooltip, hides
 * the others and then calls MoveTo. A failed add triggers a UI effect and replays the tweens of
 * one of the failure tooltips.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeckBuilderTooltipSet : MonoBehaviour
{
    [SerializeField] private CardBrowser m_addBrowser;
    [SerializeField] private CardBrowser m_removeBrowser;
    [SerializeField] private DeckBuilderTooltip m_addTooltip;
    [SerializeField] private DeckBuilderTooltip m_removeTooltip;
    [SerializeField] private DeckBuilderTooltip m_fullTooltip;
    [SerializeField] private DeckBuilderTooltip m_failedRequirementTooltip;

    /// <summary>
    /// SetTooltip walks this sequence, so passing a tooltip that is not one of these four hides all
    /// of them.
    /// </summary>
    private IEnumerable<DeckBuilderTooltip> Tooltips
    {
        get
        {
            yield return m_addTooltip;
            yield return m_removeTooltip;
            yield return m_fullTooltip;
            yield return m_failedRequirementTooltip;
        }
    }


    private void Start()
    {
        m_addBrowser.OnPageCardHovered += OnAddCardHovered;
        m_addBrowser.OnAddToDeckFailed += OnAddToDeckFailed;
        m_removeBrowser.OnPageCardHovered += OnRemoveCardHovered;

        // Begins with every tooltip hidden.
        ClearTooltip();
    }


    private void SetTooltip(DeckBuilderTooltip a_tooltip, Card a_card, CardContainer a_container, IStringLibraryReader a_reader, params object[] a_params)
    {
        foreach (DeckBuilderTooltip tooltip in Tooltips)
        {
            if (tooltip == a_tooltip)
            {
                tooltip.Show(a_reader, a_params);
            }
            else
            {
                tooltip.Hide();
            }
        }

        // ClearTooltip passes a null card and container, so it only hides the tooltips and leaves
        // the position alone.
        if (a_card != null && a_container != null)
        {
            MoveTo(a_card, a_container);
        }
    }


    private void ClearTooltip() => SetTooltip(null, null, null, null);


    private void OnAddCardHovered(CardContainer a_container, Card a_card, bool a_hover)
    {
        if (a_hover)
        {
            var mode = DeckBuilder.Instance.ActiveMode;
            if (mode != null)
            {
                // A failed requirement takes precedence. Otherwise IsInsufficient chooses between
                // the add tooltip and the full tooltip.
                var failedRequirement = PlayerDeckUtils.CheckRequirements(a_card, mode.PlayerDeckDataOwner, mode.Source, mode.RarityRules);
                if (failedRequirement != null)
                {
                    SetTooltip(m_failedRequirementTooltip, a_card, a_container, failedRequirement.FailureText, failedRequirement.FailureTextParams);
                }
                else if (mode.IsInsufficient)
                {
                    SetTooltip(m_addTooltip, a_card, a_container, null);
                }
                else
                {
                    SetTooltip(m_fullTooltip, a_card, a_container, null);
                }

                // Returning here skips the clear below, so the tooltips are cleared only when the
                // hover ends or no mode is active.
                return;
            }
        }

        ClearTooltip();
    }


    private void OnAddToDeckFailed()
    {
        UIManager.Instance.TriggerEffect("timer_tick");

        // If the requirement tooltip is active in the hierarchy, its tweens replay. Otherwise the
        // full tooltip's tweens play, whether or not it is showing.
        if (m_failedRequirementTooltip.gameObject.activeInHierarchy)
        {
            var tweens = m_failedRequirementTooltip.GetComponents<UITweener>();
            PlayTweens(tweens);
        }
        else
        {
            var tweens = m_fullTooltip.GetComponents<UITweener>();
            PlayTweens(tweens);
        }
    }


    private void PlayTweens(UITweener[] a_tweens)
    {
        for (int i = 0; i < a_tweens.Length; i++)
        {
            var tween = a_tweens[i];
            // Resetting before playing restarts each tween from its beginning, even if it is
            // mid-play or has finished.
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }


    private void OnRemoveCardHovered(CardContainer a_container, Card a_card, bool a_hover)
    {
        if (a_hover)
        {
            SetTooltip(m_removeTooltip, a_card, a_container, null);
        }
        else
        {
            ClearTooltip();
        }
    }


    private void MoveTo(Card a_card, CardContainer a_container)
    {
        // The card's layout position is converted to world space and projected to the screen by
        // the 3D UI camera, then mapped back into the world by the 2D UI camera. Only x is copied,
        // so the set keeps its height and depth.
        var cardPos = a_container.GetCardPosition(a_card, a_container.Cards, a_container.Cards.IndexOfRef(a_card));
        var toScreenPos = UI3D.Instance.UICamera.cachedCamera.WorldToScreenPoint(a_container.Layout.transform.TransformPoint(cardPos));

        var tempPos = transform.position;
        tempPos.x = UI2D.Instance.UICamera.cachedCamera.ScreenToWorldPoint(toScreenPos).x;
        transform.position = tempPos;
    }
}
