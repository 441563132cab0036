using UnityEngine;

// An arrow of the inventory browser, with a count of the cards that lie that way.
public class UIInventoryBrowserButton : MonoBehaviour
{
    [SerializeField]
    private UILabel m_counterLabel;

    private int m_counter;

    public int Counter
    {
        get { return m_counter; }
        // Every set rewrites the label, even when the value is unchanged.
        set
        {
            m_counter = value;
            m_counterLabel.text = value.ToString();
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
