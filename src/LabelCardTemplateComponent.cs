/*
 * Base for single-label card parts. A subclass supplies the text through GetText and may override
 * the string library and format parameters, and UpdateText passes all three to
 * UIUtils.SetLabelText. The one label is exposed as both the rarity-variable and the wear label.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class LabelCardTemplateComponent : CardTemplateComponent
{
    [SerializeField]
    private UILabel m_label;

    public override IEnumerable<UILabel> RarityVariableLabels
    {
        get
        {
            yield return m_label;
        }
    }

    public override IEnumerable<UILabel> WearLabels
    {
        get
        {
            yield return m_label;
        }
    }

    public UILabel Label
    {
        get { return m_label; }
    }

    protected abstract IStringLibraryReader GetText(Card a_card);

    public override void SetCard(Card a_card)
    {
        // With no label assigned SetCard does nothing, so GetText is never called.
        if (m_label == null)
        {
            return;
        }

        this.UpdateText(a_card);
    }

    protected virtual StringLibrary GetStringLibrary(Card a_card)
    {
        return a_card.StringLibrary;
    }

    protected virtual object[] GetParameters(Card a_card)
    {
        return null;
    }

    protected void UpdateText(Card a_card)
    {
        UIUtils.SetLabelText(m_label, this.GetText(a_card), this.GetStringLibrary(a_card), this.GetParameters(a_card));
    }
}
