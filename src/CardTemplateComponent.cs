/*
 * Base for the parts of a card view: a subclass draws a card in SetCard and lets go of it through
 * Free, which forwards to the OnFree hook.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CardTemplateComponent : MonoBehaviour
{
    /// <summary>
    /// Each widget collection is null by default, and the layout component skips a child whose
    /// collection is null.
    /// </summary>
    public virtual IEnumerable<UISprite> RarityVariableSprites
    {
        get { return null; }
    }

    public virtual IEnumerable<UISprite> RarityVariableSpritesMaterial
    {
        get { return null; }
    }

    public virtual IEnumerable<UILabel> RarityVariableLabels
    {
        get { return null; }
    }

    public virtual IEnumerable<UISprite> WearSprites
    {
        get { return null; }
    }

    public virtual IEnumerable<UILabel> WearLabels
    {
        get { return null; }
    }

    public abstract void SetCard(Card a_card);

    protected virtual void OnFree(Card a_card)
    {

    }

    public void Free(Card a_card)
    {
        this.OnFree(a_card);
    }
}
