/*
 * Matches cards that have a trait whose categories, at any depth of SubCategories, include this
 * filter's category according to TraitCategory.IncludesCategory. It also gives matching cards a
 * sort order. A category whose HideTraitTypes lists the trait's type is skipped, although its
 * sub-categories are still searched. The name and string library come from the category itself.
 * Unseen cards match only when the category's FilterUnseen is set.
 */
using System.Collections.Generic;

public class DeckBuilderTraitFilter : DeckBuilderFilter
{
    private TraitCategory m_traitCategory;


    public DeckBuilderTraitFilter(TraitCategory a_traitCategory) : base(a_traitCategory.Name, a_traitCategory.StringLibrary)
    {
        m_traitCategory = a_traitCategory;
    }


    public DeckBuilderTraitFilter(TraitCategory a_traitCategory, List<DeckBuilderFilter> a_subFilters) : base(a_traitCategory.Name, a_traitCategory.StringLibrary, a_subFilters)
    {
        m_traitCategory = a_traitCategory;
    }


    protected override bool OnCheck(Card a_card)
    {
        if (base.OnCheck(a_card) == false)
        {
            return false;
        }

        // Seen cards are always tested. Unseen cards are tested only when FilterUnseen is true.
        if (Card.IsSeen(a_card, ProfileManager.Instance.Profile)
            || m_traitCategory.FilterUnseen == true)
        {
            // The first trait with a matching category accepts the card.
            foreach (var cardTrait in a_card.CardTraits)
            {
                var trait = cardTrait.Trait;
                if (CheckCategory(trait, trait.Categories))
                {
                    return true;
                }
            }
        }
        
        return false;
    }


    /// <summary>
    /// Traits are tried in CardTraits order and the first one that gives an order other than
    /// int.MaxValue wins. int.MaxValue means no trait matched.
    /// </summary>
    public override int GetOrder(Card a_card)
    {
        foreach (var cardTrait in a_card.CardTraits)
        {
            var trait = cardTrait.Trait;
            int order = GetCategoryOrder(trait, trait.Categories);
            if (order != int.MaxValue)
            {
                return order;
            }
        }

        return int.MaxValue;
    }


    private bool CheckCategory(Trait a_trait, TraitCategory[] a_categories)
    {
        var traitType = a_trait.TraitType;

        foreach (var category in a_categories)
        {
            // An including category counts only if it does not hide this trait's type. If it hides
            // it, the search falls through to its sub-categories.
            if (TraitCategory.IncludesCategory(m_traitCategory, category))
            {
                bool is_allowedTraitType = true;

                var hideTraitTypes = category.HideTraitTypes;
                for (int hideTraitTypeCount = hideTraitTypes.Count, h = 0; h < hideTraitTypeCount; h++)
                {
                    if (traitType == hideTraitTypes[h])
                    {
                        is_allowedTraitType = false;
                        break;
                    }
                }

                if (is_allowedTraitType)
                {
                    return true;
                }
            }

            // This recursion runs whether or not the category itself was included, so a match can
            // come from any depth.
            if (CheckCategory(a_trait, category.SubCategories))
            {
                return true;
            }
        }

        return false;
    }


    private int GetCategoryOrder(Trait a_trait, TraitCategory[] a_categories)
    {
        var traitType = a_trait.TraitType;

        for (int c = 0; c < a_categories.Length; c++)
        {
            var category = a_categories[c];

            bool is_allowedTraitType = true;

            var hideTraitTypes = category.HideTraitTypes;
            for (int hideTraitTypeCount = hideTraitTypes.Count, h = 0; h < hideTraitTypeCount; h++)
            {
                if (traitType == hideTraitTypes[h])
                {
                    is_allowedTraitType = false;
                    break;
                }
            }

            // TraitCategory.GetCategoryOrder sets thisDepth through the ref argument. When the
            // trait type is hidden, that call is skipped and thisDepth stays 0.
            int thisDepth = 0;
            if (is_allowedTraitType)
            {
                int order = TraitCategory.GetCategoryOrder(m_traitCategory, category, ref thisDepth);
                if (order != int.MaxValue)
                {
                    return order;
                }
            }

            int subDepth = GetCategoryOrder(a_trait, category.SubCategories);
            if (subDepth != int.MaxValue)
            {
                // A match found deeper adds this level's depth. For example, thisDepth 1 and a sub
                // result of 3 return 4.
                return thisDepth + subDepth;
            }
        }

        return int.MaxValue;
    }
}
