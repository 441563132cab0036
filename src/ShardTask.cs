using ParadoxNotion.Design;
using NodeCanvas.Framework;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[Category("Shards"), Name("Bet-Win-Lose Shards")]
public class ShardTask : ActionTaskCard
{
    public enum Action
    {
        Bet = 0,
        Win,
        Lose
    }

    [SerializeField, HideInInspector]
    public bool m_allowReserved = false;

    [SerializeField, HideInInspector]
    public BBParameter<Action> m_shardAction = new BBParameter<Action>();

    protected override string info
    {
        get
        {
            string info = base.info;
            // Falls back to "this" when no agent object is set.
            string targetName = (agentObject != null) ? agentObject.Id : "this";
            info = info + "\n" + m_shardAction + " shard on " + targetName;
            return info;
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        // A null action ends at once; otherwise the started coroutine is responsible for calling
        // EndAction.
        if (!m_shardAction.isNull)
        {
            switch (m_shardAction.value)
            {
                case Action.Bet:
                    StartCoroutine(BetShard());
                    break;
                case Action.Win:
                    StartCoroutine(WinShard());
                    break;
                case Action.Lose:
                    StartCoroutine(LoseShard());
                    break;
            }
        } else
        {
            EndAction();
        }
    }

    /// <summary>
    /// A bet is placed only when the current encounter card has a shard type; either way the task
    /// completes one frame later.
    /// </summary>
    IEnumerator BetShard()
    {
        ShardManager shardManager = ShardManager.Instance;
        Card card = Encounter.Instance.Card;
        ShardType shard = card.ShardType;
        if (shard != null)
        {
            yield return StartCoroutine(ShardManager.Instance.PlaceAndWaitForBet(card));
        }

        yield return null;
        OnActionComplete();
    }

    IEnumerator LoseShard()
    {
        // LoseBet is handed OnActionComplete as its callback, so the action ends when ShardManager
        // invokes it, not when this coroutine finishes.
        yield return StartCoroutine(ShardManager.Instance.LoseBet(OnActionComplete));
    }

    IEnumerator WinShard()
    {
        // If this task doesn't reference a card, just win the bet
        if(agentObject == null || agentObject.IsNull)
        {
            yield return StartCoroutine(ShardManager.Instance.WinBet());
            OnActionComplete();
            yield break;
        }

        // Resolve the agent object as a card
        Card agentCard = agentObject.Resolve();

        // If the card is an encounter card and its shard matches our placed bet, win it
        // Note that the shard variable doesn't indicate a specific card, and can represent multiple cards
        // of varying uniqueness. This is good, because a placed bet can win multiple different shard cards
        EncounterCard eagentCard = agentCard as EncounterCard;
        // A card without a shard type, or whose shard does not match the placed bet, falls through
        // to the equipment and companion checks.
        if (eagentCard != null && eagentCard.ShardType != null 
            && ShardManager.Instance.MatchesBetType(eagentCard))
        {
            yield return StartCoroutine(ShardManager.Instance.WinBet());
        }
        else
        {
            // If the card is an equipment card and we own it, check for the equipped version and give the shard
            EquipmentCard equipCard = agentCard as EquipmentCard;
            if (equipCard != null && ShardManager.CanGiveShard(equipCard, ProfileManager.Instance.Profile))
            {
                // Search through equipped cards for the ID in question
                bool canWinShard = false;
                EquipmentCard eCard = GetEquippedCard(equipCard.CardData.Id);
                if(eCard != null)
                {
                    // A matching card in the equipped list counts only if it is also flagged
                    // IsEquipped.
                    canWinShard = (eCard != null && eCard.IsEquipped);
                }
                
                // If we're allowing this check to search through reserved cards, do another search through those
                if (m_allowReserved && !canWinShard)
                {
                    // The reserve is searched only when allowed and the equipped search failed; a
                    // reserved match needs no equipped flag, and it replaces eCard.
                    eCard = GetReservedCard(equipCard.CardData.Id);
                    if (eCard != null)
                    {
                        canWinShard = (eCard != null);
                    }
                }
                
                // If we found our card equipped, give the shard to it
                // It doesn't need to be "dealt" in any sense - just place it at its location and wait
                if (canWinShard)
                {
                    yield return StartCoroutine(ShardManager.Instance.WinEquippedShard(eCard));
                }
            }
            
            // If the card is a companion and we own it, give them a shard
            CompanionCard companionCard = agentCard as CompanionCard;
            // Checked even after the equipment branch; a card that is neither equipment nor
            // companion wins nothing and the task simply completes.
            if (companionCard != null && ShardManager.CanGiveShard(companionCard, ProfileManager.Instance.Profile))
            {
                yield return StartCoroutine(ShardManager.Instance.WinEquippedShard(companionCard));
            }
        }
        OnActionComplete();
    }

    void OnActionComplete()
    {
        EndAction();
    }

    /// <summary>
    /// Returns the first equipped card whose data id matches, or null when none does.
    /// </summary>
    private EquipmentCard GetEquippedCard(string a_id)
    {
        foreach (EquipmentCard ecard in Player.Instance.InventoryData.EquippedCards)
        {
            if (ecard.CardData.Id == a_id)
            {
                return ecard;
            }
        }

        return null;
    }

    private EquipmentCard GetReservedCard(string a_id)
    {
        foreach (EquipmentCard ecard in Player.Instance.InventoryData.Reserve)
        {
            if (ecard.CardData.Id == a_id)
            {
                return ecard;
            }
        }

        return null;
    }
}
