/*
 * Shows a rotating news feed in two labels with an optional link button. OnEnable subscribes to
 * the news service's success and failure events, blanks the display and requests the feed. A
 * successful result stores the feed and shows its first entry at once. Update then counts down and
 * steps to the next entry each interval. The link button opens the shown entry's URL. OnDisable
 * removes every subscription that OnEnable added.
 */
using Fentera.News;
using Fentera.Platform;
using Fentera.IOC;
using UnityEngine;

public class NewsFeedWidget : MonoBehaviour
{
  [SerializeField]
  private UILabel m_titleLabel;
  [SerializeField]
  private UILabel m_contentsLabel;
  [SerializeField]
  private UISelectable m_linkButtonUISelectable;
  [SerializeField]
  private UILabel m_linkButtonLabel0;
  [SerializeField]
  private UILabel m_linkButtonLabel1;

  private NewsFeed m_newsFeed;
  private NewsFeedEntry m_currentEntry;
  /// <summary>
  /// Index of the entry to show next, not the one on screen; it advances after each display and
  /// wraps to 0 once it reaches Entries.Length.
  /// </summary>
  private int m_currentNewsEntryIndex;
  [SerializeField]
  private float m_entryDisplayTimeSeconds = 10.0f;
  private float m_timeUntilNextEntry;

  void Update()
  {
    m_timeUntilNextEntry -= Time.deltaTime;
    // On expiry the timer is reset to the full interval and the overshoot is dropped, so each
    // entry stays up for at least m_entryDisplayTimeSeconds.
    if (m_timeUntilNextEntry <= 0.0f)
    {
      m_timeUntilNextEntry = m_entryDisplayTimeSeconds;
      DisplayNextNewsEntry();
    }
  }

  private void OnEnable()
  {
    // Both handlers are attached before UpdateNews sends the request, so the result event already
    // has listeners when it is raised.
    INewsFeedService newsFeedService = PlatformDependencyServiceLocator.Get<INewsFeedService>();
    newsFeedService.OnGetNewsFailedEvent += OnFailedEvent;
    INewsFeedService newsFeedService2 = PlatformDependencyServiceLocator.Get<INewsFeedService>();
    newsFeedService2.OnGetNewsSucceededEvent += OnSuccessEvent;

    m_linkButtonUISelectable.SelectAction += OnLinkButtonPressed;

    DisableDisplay();
    // Until a feed arrives, a timer expiry calls DisplayNextNewsEntry with a null feed, which just
    // keeps the display blank.
    m_timeUntilNextEntry = m_entryDisplayTimeSeconds;
    UpdateNews();
  }

  private void OnDisable()
  {
    INewsFeedService service = PlatformDependencyServiceLocator.Get<INewsFeedService>();
    service.OnGetNewsFailedEvent -= OnFailedEvent;
    INewsFeedService service2 = PlatformDependencyServiceLocator.Get<INewsFeedService>();
    service2.OnGetNewsSucceededEvent -= OnSuccessEvent;

    m_linkButtonUISelectable.SelectAction -= OnLinkButtonPressed;
  }

  #region News Events
  private void OnFailedEvent(string a_error)
  {
    Debug.LogError(a_error);

    // m_newsFeed is left as it was, so if an earlier feed exists the next timer expiry shows its
    // entries again.
    DisableDisplay();
  }

  private void OnSuccessEvent(NewsFeed a_newsFeed)
  {
    m_newsFeed = a_newsFeed;
    // A new feed starts from its first entry and is shown at once; the countdown is not reset, so
    // the next step happens when the running timer expires.
    m_currentNewsEntryIndex = 0;

    DisplayNextNewsEntry();
  }
  #endregion

  #region Display Management
  private void UpdateNews()
  {
    INewsFeedService newsFeedService = PlatformDependencyServiceLocator.Get<INewsFeedService>();
    newsFeedService.GetNewsFeedAsync();
  }

  private void DisplayNextNewsEntry()
  {
    if (m_newsFeed == null ||
        m_newsFeed.Entries == null ||
        m_newsFeed.Entries.Length == 0)
    {
      DisableDisplay();
      return;
    }

    if (m_currentNewsEntryIndex < 0)
    {
      m_currentNewsEntryIndex = 0;
    }

    // Wraps the rotation: with 3 entries the indices run 0, 1, 2, then 3 becomes 0.
    if (m_currentNewsEntryIndex >= m_newsFeed.Entries.Length)
    {
      m_currentNewsEntryIndex = 0;
    }

    m_currentEntry = m_newsFeed.Entries[m_currentNewsEntryIndex];

    m_titleLabel.text = m_currentEntry.Title;
    m_contentsLabel.text = m_currentEntry.Contents;

    // Both link labels get the same text; the button is hidden for entries without a link, so a
    // stale link is never shown.
    if (m_currentEntry.HasLink())
    {
      m_linkButtonLabel0.text = m_currentEntry.LinkButtonText;
      m_linkButtonLabel1.text = m_currentEntry.LinkButtonText;
      m_linkButtonUISelectable.gameObject.SetActive(true);
    }
    else
    {
      m_linkButtonUISelectable.gameObject.SetActive(false);
    }

    EnableDisplay();

    ++m_currentNewsEntryIndex;
  }

  private void EnableDisplay()
  {
    m_titleLabel.enabled = true;
    m_contentsLabel.enabled = true;
  }

  private void DisableDisplay()
  {
    m_titleLabel.text = string.Empty;
    m_contentsLabel.text = string.Empty;

    m_titleLabel.enabled = false;
    m_contentsLabel.enabled = false;
    m_linkButtonUISelectable.gameObject.SetActive(false);
  }
  #endregion

  private void OnLinkButtonPressed(UISelectable a_uiSelectable)
  {
    // Guards presses made before any entry has been shown or while the shown entry has no link.
    if (m_currentEntry == null || !m_currentEntry.HasLink())
    {
      return;
    }

    Application.OpenURL(m_currentEntry.LinkURL);
  }
}
