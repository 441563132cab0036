/*
 * Implements a blessing or curse card that holds a modifier reference and a list of meta
 * modifiers, and takes effect by being equipped to the player's modifiers. Activation pushes the
 * activation menu unless it is already current, zooms the card centred with a Continue prompt, and
 * on confirmation equips it. It then pops the menu, but only if this card pushed it, and ends the
 * activation. Releasing an equipped card anywhere other than the inventory unequips it first. In
 * the shop, points are paired with a per-type score stat and ScoreValue, while any other currency
 * uses fame and m_value.
 */
using System;
using System.Collections.Generic;
using Fentera.Data;
using ParadoxNotion;
using UnityEngine;
using UnityEngine.UI;
using SerializeField = UnityEngine.SerializeField;

public class ModifierCard : Card, IPurchasable, IMetaModifierOwner, IModifierOwner, IEquippableCard
{
    [SerializeField]
	CardData m_cardData;

    [SerializeField]
    ModifierType m_type = ModifierType.Blessing;

    [SerializeField]
    ModifierRef m_modifier;

    [SerializeField]
    List<MetaModifier> m_metaModifiers = new List<MetaModifier>();

    [SerializeField]
    bool m_premium = true;

    [SerializeField]
    int m_value;

    [SerializeField]
    bool m_fullColour;

    public override CardData CardData
    {
        get { return m_cardData; }
        protected set { m_cardData = value; }
    }

	public bool Premium { get { return m_premium; } }

    public bool FullColour { get { return m_fullColour; } }
	
    public override string Sting
    {
        get
        {
            // A non-empty base sting wins; otherwise the type chooses one, and any other value,
            // including the flag combination Blessing | Curse, gives the empty string.
            string sting = base.Sting;
            if (!string.IsNullOrEmpty(sting))
            {
                return sting;
            }
            switch (Type)
            {
                case ModifierType.Blessing:
                    return "sting_blessing";
                case ModifierType.Curse:
                    return "sting_curse";
            }
            return string.Empty;
        }
    }
    
    public override string OnMinigameChooseEffect
    {
        get
        {
            string effect = base.OnMinigameChooseEffect;
            // Curse cards append "_fail" to the base effect name, as does the wheel effect below.
            if (Type == ModifierType.Curse)
            {
                effect += "_fail";
            }

            return effect;
        }
    }

    public override string OnMinigameWheelEffect
    {
        get
        {
            string effect = base.OnMinigameWheelEffect;
            if (Type == ModifierType.Curse)
            {
                effect += "_fail";
            }

            return effect;
        }
    }

    public override IStringLibraryReader SimpleTypeDesc
    {
        get
        {
            switch (Type)
            {
                case ModifierType.Blessing:
                    return GlobalStrings.Instance.Blessing;
                case ModifierType.Curse:
                    return GlobalStrings.Instance.Curse;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    public override object[] DetailedTypeDescParams
    {
        get
        {
            return new object[]
            {
                new StringReaderParam(SimpleTypeDesc, GlobalStringLibrary.Instance)
            };
        }
    }

    public override CardType CardType
    {
        get
        {
            // Only the two single flags map to a card type; zero or a combined value throws
            // NotSupportedException, and CardTypeString behaves the same way.
            switch(m_type)
            {
                case ModifierType.Blessing:
                    return global::CardType.Blessing;
                case ModifierType.Curse:
                    return global::CardType.Curse;
            }
            throw new NotSupportedException();
        }
    }

    public override IStringLibraryReader CardTypeString
    {
        get
        {
            switch(m_type)
            {
                case ModifierType.Blessing:
                    return GlobalStrings.Instance.Blessing;
                case ModifierType.Curse:
                    return GlobalStrings.Instance.Curse;
            }
            throw new NotSupportedException();
        }
    }

    public override bool AlwaysSeen { get { return false; } }

    public ModifierType Type { get { return m_type; } set { m_type = value; } }
    
    
    /// <summary>
    /// An equipped card moving anywhere but the inventory is unequipped through PlayerModifiers,
    /// whose two-argument callback is adapted to the one-argument callback; all other moves use the
    /// base release.
    /// </summary>
    public override void ReleaseFromPlayer(CardContainer a_targetContainer, Action<Card> a_callback)
    {
        if (IsEquipped && a_targetContainer != DeckManager.Instance.InventoryContainer)
        {
            PlayerModifiers.Unequip(this, null, (c, cc) => a_callback(c));
        }
        else
        {
            base.ReleaseFromPlayer(a_targetContainer, a_callback);
        }
    }
    
    /// <summary>
    /// Loadout activation equips directly without a zoom or menu, and marks the card as seen.
    /// </summary>
    public override void LoadoutActivate()
    {
        PlayerModifiers.Equip(this);
        Player.Instance.SeeCard(this);
    }
    
    /// <summary>
    /// True only while this card's activation pushed the activation menu, so that only this card
    /// pops it.
    /// </summary>
    bool m_isActivationMenuOwner;
    
    protected override void OnActivate(Action<Card> a_callback)
    {
        var manager = MenuManager.Instance;
        // Compares the current menu at the activation menu's priority level; if the activation
        // menu is already showing, it is neither pushed here nor popped later.
        m_isActivationMenuOwner = MenuManager.Instance.CurrentMenu(manager.ActivationMenu.Priority) != manager.ActivationMenu;
        if (m_isActivationMenuOwner)
        {
            manager.Push(manager.ActivationMenu);
        }

        CardZoom.ZoomData zoom = new CardZoom.ZoomData
        {
            Card = this,
            EventType = typeof(Fentera.CardEventAddCardToEncounter),
            ConfirmAction = (c) => OnConfirmActivate(c as ModifierCard, a_callback),
            ConfirmText = UIStrings.Instance.Continue,
            InfoPanel = UI2D.Instance.NewCardInfoPanel,
            Position = CardZoom.PositionType.Centre,
            Sting = Sting
        };
        UI3D.Instance.CardZoom.Zoom(zoom);
    }

    /// <summary>
    /// Equipping precedes OnActivateHandled through the equip callback; with no card the equip is
    /// skipped and activation still ends.
    /// </summary>
    void OnConfirmActivate(ModifierCard a_card, Action<Card> a_callback)
    {
        if (a_card != null)
        {
            UISelection.BlockSelection(a_card.Selectable);
            PlayerModifiers.Equip(a_card, (c, cc) => OnActivateHandled(a_callback));
        }
        else
        {
            OnActivateHandled(a_callback);
        }
    }

    /// <summary>
    /// The flag is cleared before popping, so a repeated call cannot pop a second time; EndActivate
    /// runs in both cases.
    /// </summary>
    void OnActivateHandled(Action<Card> a_callback)
    {
        if (m_isActivationMenuOwner)
        {
            m_isActivationMenuOwner = false;
            MenuManager.Instance.Pop(MenuManager.StackPriority.Primary);
        }
        
        EndActivate(a_callback);
    }

    /// <summary>
    /// Equipped means the player's ModifiersData contains this card.
    /// </summary>
    public bool IsEquipped { get { return Modifiers.Contains(Player.Instance.ModifiersData, this); } }
    
    public bool IsReserved { get { return false; }  }
    
    public List<MetaModifier> MetaModifiers { get { return m_metaModifiers; } }

    /// <summary>
    /// For points, a Blessing is paired with the SacrificedBlessings score stat and any other type
    /// with WillingCurses; every other currency uses Fame.
    /// </summary>
    public Stat<int> Stat(ShopState.ShopCurrency a_currency)
    {
        switch(a_currency)
        {
            case ShopState.ShopCurrency.Points:
                ModifierType type = Type;
                if(type == ModifierType.Blessing)
                {
                    return Player.Instance.RunScoreStats[ScoreCategoryEnum.SacrificedBlessings];
                }
                else
                {
                    return Player.Instance.RunScoreStats[ScoreCategoryEnum.WillingCurses];
                }
            default:
                return Player.Instance.Fame;
        }
    }

    public int Value(ShopState.ShopCurrency a_currency)
    {
        switch(a_currency)
        {
            case ShopState.ShopCurrency.Points:
                return ScoreValue;
            default:
                return m_value;
        }
    }

    public ModifierRef Modifier
    {
        get { return m_modifier; }
        set { m_modifier = value; }
    }

    /// <summary>
    /// Flag bits 1 and 2; combined values are legal for the type but are rejected by CardType and
    /// CardTypeString.
    /// </summary>
    [Flags]
    public enum ModifierType : int
    {
        Blessing = 1 << 0,
        Curse = 1 << 1
    }
}
