/*
 * A customisation tab that is shown and selectable only when ChallengeManager allows customising
 * on the map. Each time it is enabled, it rechecks this and updates its notification ping.
 */
using UnityEngine;

public class UICustomisationNavTab : UINavTab
{
    [SerializeField]
    private string m_unlockedSpriteName;

    [SerializeField]
    private StringLink m_tabLabel; 


    private bool m_locked = false;

    public override bool Locked { get { return m_locked; } }
    public StringLink Title { get { return m_tabLabel; } }

    private void OnEnable()
    {
        Set();
        UpdateNotification();
    }

    private void UpdateNotification()
    {
        // Without a profile or the player's card set, the ping is off.
        if(ProfileManager.Instance != null && ProfileManager.Instance.Profile != null &&
        Player.Instance != null && Player.Instance.CustomisationCardSet != null)
        {
            var keyData = ProfileManager.Instance.Profile.KeyData;
            int lastViewedNum = keyData.GetInt(UICustomisation.NUM_CUSTOMISATION_CARDS);
            int cardsNum = Player.Instance.CustomisationCardSet.Cards.Count;

            // The ping shows when cards were added since the count was last stored; for example, a
            // stored 5 with 7 cards shows it.
            DisplayNotificationPing = cardsNum > lastViewedNum;
        }
        else
        {
            DisplayNotificationPing = false;
        }
    }

	public override void Set()
    {
        // Starts locked, so the tab stays hidden when there is no ChallengeManager.
        m_locked = true;
        ChallengeManager challengeManager = ChallengeManager.Instance;
        if (challengeManager != null) 
        {
            m_locked = !challengeManager.CanCustomiseOnMap();
        }

        if(m_locked)
        {
            gameObject.SetActive(false);

            Selectable.enabled = false;
        }
        else
        {
            gameObject.SetActive(true);

            Selectable.enabled = true;
        }

        SetSprite(m_unlockedSpriteName);
        base.Set();
    }
}
