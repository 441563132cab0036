/*
 * Builds child template components from prefab bindings on Awake and acts as a single component
 * for them. SetCard and Free are forwarded to each child in list order, and the children's
 * rarity-variable sprites and labels are merged into one sequence each. Wear widgets and material
 * sprites are not forwarded, so those stay null from the base class.
 */
using System.Collections.Generic;
using UnityEngine;

public class LayoutCardTemplateComponent : CardTemplateComponent
{
    [SerializeField]
    private List<CardTemplate.ComponentBinding> m_componentBindings = new List<CardTemplate.ComponentBinding>();

    private List<CardTemplateComponent> m_components = new List<CardTemplateComponent>();

    public override IEnumerable<UISprite> RarityVariableSprites
    {
        get
        {
            for (int i = 0; i < m_components.Count; i++)
            {
                CardTemplateComponent component = m_components[i];
                // Skips children that keep the base null default. The property is read again for
                // the loop, so a child yielding a fresh sequence is enumerated anew.
                if (component.RarityVariableSprites != null)
                {
	                foreach(UISprite sprite in component.RarityVariableSprites)
	                {
		                yield return sprite;
	                }
                }
            }
        }
    }

    public override IEnumerable<UILabel> RarityVariableLabels
    {
        get
        {
            for (int i = 0; i < m_components.Count; i++)
            {
                CardTemplateComponent component = m_components[i];
                if (component.RarityVariableLabels != null)
                {
	                foreach(UILabel label in component.RarityVariableLabels)
	                {
		                yield return label;
	                }
                }
            }
        }
    }

    private void Awake()
    {
        this.CreateComponents();
    }

    public override void SetCard(Card a_card)
    {
        for (int i = 0; i < m_components.Count; i++)
        {
            m_components[i].SetCard(a_card);
        }
    }

    protected override void OnFree(Card a_card)
    {
        for (int i = 0; i < m_components.Count; i++)
        {
            m_components[i].Free(a_card);
        }
    }

    /// <summary>
    /// Runs once in Awake, so the children exist before any SetCard or Free reaches them.
    /// </summary>
    private void CreateComponents()
    {
        foreach (CardTemplate.ComponentBinding binding in m_componentBindings)
        {
            CardTemplateComponent instance = ObjectUtils.Instantiate<CardTemplateComponent>(binding.Prefab, binding.Parent, true);
            m_components.Add(instance);
        }
    }
}
