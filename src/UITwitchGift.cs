using UnityEngine;

// The panel that shows a gift the Twitch audience has voted for; the Twitch manager makes and destroys it.
public class UITwitchGift : MonoBehaviour
{
}
