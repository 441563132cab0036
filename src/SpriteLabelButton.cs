/*
 * Exposes a button's title and description labels, icon sprite and UISelectable, and fills the
 * labels from string keys. Each label is localised through its UILocalize component and a
 * VariableString kept for that label, or blanked when its key is null or empty.
 */
using UnityEngine;

[RequireComponent( typeof( UISelectable ) )]
public class SpriteLabelButton : MonoBehaviour
{
    [SerializeField]
    private UILabel m_titleLabel = null;

    [SerializeField]
    private UILabel m_descriptionLabel = null;

    [SerializeField]
    private UISprite m_iconSprite = null;

    private UISelectable m_selectable;

    private VariableString m_titleVariable;
    private VariableString m_descriptionVariable;

    public UILabel TitleLabel
    {
        get
        {
            return m_titleLabel;
        }
    }

    public UILabel DescriptionLabel
    {
        get
        {
            return m_descriptionLabel;
        }
    }

    public UISprite IconSprite
    {
        get
        {
            return m_iconSprite;
        }
    }

    /// <summary>
    /// The UISelectable is fetched on first access and cached.
    /// </summary>
    public UISelectable Selectable
    {
        get
        {
            if( m_selectable == null )
            {
                m_selectable = GetComponent<UISelectable>();
            }

            return m_selectable;
        }
    }

    public void SetText( string a_titleKey, string a_descriptionKey )
    {
        if( !string.IsNullOrEmpty( a_titleKey ) )
        {
            LocaliseFromKey( TitleLabel.GetComponent<UILocalize>(), a_titleKey, ref m_titleVariable );
        }
        else
        {
            TitleLabel.text = string.Empty;
        }

        if( !string.IsNullOrEmpty( a_descriptionKey ) )
        {
            LocaliseFromKey( DescriptionLabel.GetComponent<UILocalize>(), a_descriptionKey, ref m_descriptionVariable );
        }
        else
        {
            DescriptionLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// Does nothing when the label has no UILocalize, leaving its old text. The VariableString is
    /// created on first use and written back through ref into the matching field, so later calls
    /// reuse it. Both the key and the component use UIStrings.Instance.StringLibrary.
    /// </summary>
    protected void LocaliseFromKey( UILocalize a_localizeComponent, string a_key, ref VariableString a_variableString )
    {
        if( a_localizeComponent == null )
        {
            return;
        }

        if( a_variableString == null )
        {
            a_variableString = new VariableString();
        }

        a_variableString.SetKey( a_key,  UIStrings.Instance.StringLibrary );
        a_localizeComponent.Set( a_variableString, UIStrings.Instance.StringLibrary );
    }
}
