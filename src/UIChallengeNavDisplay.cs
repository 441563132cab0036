/*
 * Shows the title, description, icon and an optional silver or gold border for the focused
 * challenge, playing each element's UITweeners when its content appears, changes or is removed. A
 * Data object carries what to show, a null TextData hides that label, and Border picks at most one
 * border sprite. m_currentBorder remembers which border is shown, so only a real change animates.
 */
using UnityEngine;

public class UIChallengeNavDisplay : MonoBehaviour
{
    public class TextData
    {
        public IStringLibraryReader Reader;
        public StringLibrary StringLib;
        public object[] Params;
    }

    public enum BorderType
    {
        None,
        Silver,
        Gold,
    }

    /// <summary>
    /// An unset Border stays None, which shows no border.
    /// </summary>
    public class Data
    {
        public TextData TitleData;
        public TextData DescriptionData;

        public string SpriteName;

        public BorderType Border;
    }

    [SerializeField]
    private UILabel m_title;
    [SerializeField]
    private UILabel m_description;
    [SerializeField]
    private UISprite m_icon;
    [SerializeField]
    private UISprite m_silverBorder;
    [SerializeField]
    private UISprite m_goldBorder;

    [SerializeField]
    private Transition m_transition;

    public Transition Transition { get { return m_transition; } }

    /// <summary>
    /// Null while no border is shown.
    /// </summary>
    private UISprite m_currentBorder;

    public void Set(Data a_data)
    {
        SetText(m_title, a_data.TitleData);
        SetText(m_description, a_data.DescriptionData);

        // The icon tweens in only when the sprite name changes, so showing the same challenge
        // again does not replay it.
        if (m_icon != null && a_data.SpriteName != m_icon.spriteName )
        {
            TweenIn(m_icon);
            m_icon.spriteName = a_data.SpriteName;
        }

        UISprite border = null;
        switch (a_data.Border)
        {
            case BorderType.Silver:
                border = m_silverBorder;
                break;
            case BorderType.Gold:
                border = m_goldBorder;
                break;
        }

        // For example, Silver to Gold tweens silver out and gold in, Gold to None only tweens gold
        // out, and Gold to Gold does nothing.
        if (m_currentBorder != border)
        {
            if (m_currentBorder != null)
            {
                TweenOut(m_currentBorder);
                m_currentBorder = null;
            }

            if (border != null)
            {
                m_currentBorder = border;
                TweenIn(border);
            }
        }
    }

    private void SetText(UILabel a_label, TextData a_data)
    {
        if (a_label != null)
        {
            if (a_data != null)
            {
                UILocalize localize = a_label.GetComponent<UILocalize>();
                // Tweens in only when the label's UILocalize does not already hold this reader, so
                // unchanged text does not animate again.
                if (!UILocalize.ContainsReader(localize, a_data.Reader))
                {
                    TweenIn(a_label);
                }

                if (a_data.Params == null)
                {
                    UIUtils.SetLabelText(a_label, a_data.Reader, a_data.StringLib);
                }
                else
                {
                    UIUtils.SetLabelText(a_label, a_data.Reader, a_data.StringLib, a_data.Params);
                }
            }
            else
            {
                TweenOut(a_label);
            }
        }
    }

    /// <summary>
    /// Enabling each tween after resetting lets tweens that have already finished run again;
    /// TweenOut does the same in reverse.
    /// </summary>
    private void TweenIn(Component a_component)
    {
        var tweens = a_component.GetComponents<UITweener>();
        for (int i = 0; i < tweens.Length; i++)
        {
            var tween = tweens[i];
            tween.PlayForward();
            tween.ResetToBeginning();
            tween.enabled = true;
        }
    }

    private void TweenOut(Component a_component)
    {
        var tweens = a_component.GetComponents<UITweener>();
        for (int i = 0; i < tweens.Length; i++)
        {
            var tween = tweens[i];
            tween.PlayReverse();
            tween.ResetToBeginning();
            tween.enabled = true;
        }
    }
}
