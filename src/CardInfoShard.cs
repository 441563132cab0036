/*
 * Shows a shard marker for a card. It is hidden when shards are disabled and shown plain when the
 * card can still give a shard. It is shown with a tick when the card's shard is pending, and
 * hidden otherwise.
 */
using UnityEngine;
public class CardInfoShard : CardInfoComponent
{
    [SerializeField]
    private UISprite m_tickSprite;

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        // Reset to visible with no tick, so each call starts from the same state.
        this.gameObject.SetActive(true);
        m_tickSprite.gameObject.SetActive(false);

        if (!ShardManager.DISABLE_SHARDS)
        {
            if (!ShardManager.CanGiveShard(a_card, ProfileManager.Instance.Profile))
            {
                if (a_card.ShardType != null && ShardManager.IsShardPending(a_card, ProfileManager.Instance.Profile))
                {
                    // the shard has already been unlocked
                    m_tickSprite.gameObject.SetActive(true);
                }
                else
                {
                    this.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
}
