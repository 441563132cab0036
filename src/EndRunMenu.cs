/*
 * Fills an end-of-run menu's title and subtitle labels from an optional context, falling back to
 * serialized default strings.
 */
using UnityEngine;

public class EndRunMenu : MonoBehaviour
{
    public class Context
    {
        public IStringLibraryReader TitleText;
        public StringLibrary TitleStringLib;
        public IStringLibraryReader SubtitleText;
        public StringLibrary SubtitleStringLib;
    }

    [SerializeField] private Menu m_menu;
    [SerializeField] private UILabel m_titleLabel;
    [SerializeField] private StringLink m_defaultTitle;
    [SerializeField] private UILabel m_subtitleLabel;
    [SerializeField] private StringLink m_defaultSubtitle;

    public Menu Menu { get { return m_menu; } }

    public void Set( Context a_context )
    {
        if( a_context != null )
        {
            IStringLibraryReader titleReader = a_context.TitleText;
            StringLibrary titleLibrary = a_context.TitleStringLib;
            // A missing title reader, or one with no key, falls back to the default title with no
            // library. The subtitle has no such fallback and uses the context values as given;
            // both defaults apply only when the context itself is null.
            if( titleReader == null || !titleReader.HasKey )
            {
                titleReader = m_defaultTitle;
                titleLibrary = null;
            }
            UIUtils.SetLabelText( m_titleLabel, titleReader, titleLibrary );
            UIUtils.SetLabelText( m_subtitleLabel, a_context.SubtitleText, a_context.SubtitleStringLib );
        }
        else
        {
            UIUtils.SetLabelText( m_titleLabel, m_defaultTitle );
            UIUtils.SetLabelText( m_subtitleLabel, m_defaultSubtitle );
        }
    }
}
