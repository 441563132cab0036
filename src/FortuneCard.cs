/*
 * Implements a gain or pain card that carries a Fortune, deriving its sting, minigame effect
 * names, type descriptions, keywords and title from its type and from the fortune's task.
 * Activation zooms the card in one of two orders: with m_activateOnArrival the fortune runs as
 * soon as the zoom arrives and a second zoom waits for confirmation; otherwise the player confirms
 * first and the fortune runs afterwards. Both orders finish in OnActivateComplete, which calls
 * EndActivate, then discards the card and invokes the caller's callback. A static list of
 * conditions, shared by every fortune card, can veto CanActivate. In the shop it is priced only in
 * gold.
 */
using System;
using System.Collections.Generic;
using Fentera.Data;
using UnityEngine;
using SerializeField = UnityEngine.SerializeField;
using Random = UnityEngine.Random;

public class FortuneCard : Card, IPurchasable
{
    /// <summary>
    /// A handler returning false vetoes activation of the card it is given.
    /// </summary>
    public delegate bool ActivateConditionHandler(FortuneCard a_fortuneCard);

    [SerializeField]
    CardData m_cardData;
        
    [SerializeField]
    StringLink m_title;
    
    [SerializeField]
    FortuneType m_type = FortuneType.Gain;
    
    [SerializeField]
    Fortune m_fortune;

    [SerializeField]
    VariableString m_subTitle;

    [SerializeField]
    string m_category;

    [SerializeField]
    int m_value;

    [SerializeField]
    bool m_activateOnArrival;

    [SerializeField]
    StingType m_sting;

    float m_timeStarted;

    /// <summary>
    /// Static, so one list is shared by every FortuneCard; assigning ActivateConditions replaces it
    /// for all of them at once.
    /// </summary>
    static List<ActivateConditionHandler> m_activateConditions = new List<ActivateConditionHandler>();

    public static List<ActivateConditionHandler> ActivateConditions { get { return m_activateConditions; } set { m_activateConditions = value; } }

    public enum FortuneType
    {
        Gain = 0,
        Pain = 1
    }
    
    
    public enum StingType
    {
        Default = 0,
        Huge = 1
    }
    
    public override CardData CardData
    {
        get { return m_cardData; }
        protected set { m_cardData = value; }
    }

    public override CardType CardType
    { 
        get { return Type == FortuneType.Gain ? CardType.Gain : CardType.Pain; }
    }

    public FortuneType Type
    {
        get { return m_type; }
        set { m_type = value; }
    }

    public VariableString SubTitle { get { return m_subTitle; } set { m_subTitle = value; } }
    
    public string Category { get { return m_category; } set { m_category = value; } }

    public Fortune Fortune { get { return m_fortune; } }

    public override string Sting
    {
        get
        {
            // A non-empty base sting always wins, and the size suffix is only added to the
            // type-derived default, so a Pain card with m_sting Huge yields "sting_pain_huge".
            string sting = base.Sting;
            if (string.IsNullOrEmpty(sting))
            {
                switch (Type)
                {
                    case FortuneType.Gain:
                        sting = "sting_gain";
                        break;
                    case FortuneType.Pain:
                        sting = "sting_pain";
                        break;
                }

                if (m_sting != StingType.Default)
                {
                    sting += "_"+m_sting.ToString().ToLower();
                }
            }
            
            return sting;
        }
    }
    
    public override string OnMinigameChooseEffect
    {
        get
        {
            string effect = base.OnMinigameChooseEffect;
            // Pain cards reuse the base effect name with "_fail" appended, so an effect "x"
            // becomes "x_fail".
            if (Type == FortuneType.Pain)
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
            if (Type == FortuneType.Pain)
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
                case FortuneType.Gain:
                    return FortuneStringLibrary.Instance.Gain;
                case FortuneType.Pain:
                    return FortuneStringLibrary.Instance.Pain;
                default:
                    // The enum field can hold integers other than its two named members, and those
                    // land here.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    public override object[] DetailedTypeDescParams
    {
        get
        {
            // Two parameters: the task's type description, resolved against this card's
            // StringLibrary, then the gain or pain word, resolved against FortuneStringLibrary.
            // With no fortune or no task the base parameters are used.
            IFortuneTask task = m_fortune != null ? m_fortune.GetIFortuneTask() : null;
            if(task != null)
            {
                return new object[]
                {
                    new StringReaderParam(task.GetTypeDescription(), StringLibrary),
                    new StringReaderParam(SimpleTypeDesc, FortuneStringLibrary.Instance)
                };
            }
            else
            {
                return base.DetailedTypeDescParams;
            }
        }
    }
    
    public override IEnumerable<Keyword> Keywords
    {
        get
        {
            // Lazily yields base keywords first, then the fortune's keywords, without removing
            // duplicates.
            foreach(var keyword in base.Keywords)
            {
                yield return keyword;
            }

            if (Fortune != null)
            {
                foreach (var keyword in Fortune.Keywords)
                {
                    yield return keyword;
                }
            }
        }
    }
        
    public override bool CanActivate
    {
        get
        {
            // Conditions run in list order and the first false stops the loop, so base.CanActivate
            // is only consulted when every condition passes.
            for (int i = 0; i < ActivateConditions.Count; i++)
            {
                ActivateConditionHandler activateCondition = ActivateConditions[i];
                if (!activateCondition(this))
                {
                    return false;
                }
            }
            return base.CanActivate;
        }
    }

    /// <summary>
    /// A null card or a non-fortune card returns false here and in IsPainCard.
    /// </summary>
    public static bool IsGainCard(Card a_card)
    {
        FortuneCard card = a_card as FortuneCard;
        return card != null && card.Type == FortuneType.Gain;
    }

    public static bool IsPainCard(Card a_card)
    {
        FortuneCard card = a_card as FortuneCard;
        return card != null && card.Type == FortuneType.Pain;
    }

    /// <summary>
    /// Ratio operations pick their wording from the factor, not the method: multiplying by 0.8
    /// reads as a ratio subtraction, while dividing by 0.5 reads as a ratio addition because the
    /// value grows. Methods other than the four listed return null.
    /// </summary>
    public static IStringLibraryReader GetOperationString(ParadoxNotion.OperationMethod a_operationMethod, float a_value)
    {
        FortuneStringLibrary stringLib = FortuneStringLibrary.Instance;

        switch (a_operationMethod)
        {
            case ParadoxNotion.OperationMethod.Add:
                return stringLib.OperationAdd;
            case ParadoxNotion.OperationMethod.Subtract:
                return stringLib.OperationSubtract;
            case ParadoxNotion.OperationMethod.Multiply:
                return a_value < 1f ? stringLib.OperationSubtractRatio : stringLib.OperationAddRatio;
            case ParadoxNotion.OperationMethod.Divide:
                return a_value < 1f ? stringLib.OperationAddRatio : stringLib.OperationSubtractRatio;
            default:
                return null;
        }
    }

    /// <summary>
    /// Companion to GetOperationString: ratio factors become whole percentages for index 0, and Add
    /// or Subtract values pass through unchanged as floats.
    /// </summary>
    public static object[] GetDescriptionParams(ParadoxNotion.OperationMethod a_operationMethod, float a_value, IStringLibraryReader a_category, StringLibrary a_stringLib)
    {
        object[] descriptionParams = new object[2];

        object value = a_value;
        if (a_operationMethod == ParadoxNotion.OperationMethod.Multiply)
        {
            if (a_value < 1f)
            {
                // Multiply 0.75 gives floor(100 - 75) = 25; the branch below turns Multiply 1.5
                // into floor(150 - 100) = 50.
                value = Mathf.FloorToInt(100f - (a_value * 100f));
            }
            else
            {
                value = Mathf.FloorToInt((a_value * 100f) - 100f);
            }
        }
        else if (a_operationMethod == ParadoxNotion.OperationMethod.Divide)
        {
            if (a_value < 1f)
            {
                // Divide 0.5 gives floor(200 - 100) = 100; the branch below turns Divide 4 into
                // floor(100 - 25) = 75, and Divide 1 into 0.
                value = Mathf.FloorToInt((100f / a_value) - 100f);
            }
            else
            {
                value = Mathf.FloorToInt(100f - (100f / a_value));
            }
        }
        descriptionParams[0] = value;
        descriptionParams[1] = new StringReaderParam(a_category, a_stringLib);
        
        return descriptionParams;
    }
    
    /// <summary>
    /// Subtypes match when both are fortune cards of the same Type and either both lack a task or
    /// their tasks' type descriptions compare equal with ==.
    /// </summary>
    public override bool IsSubtypeEqual(Card a_card)
    {
        FortuneCard card = a_card as FortuneCard;
        if (card == null)
        {
            return false;
        }

        if (card.Type != Type)
        {
            return false;
        }

        IFortuneTask cardTask = card.Fortune != null ? card.Fortune.GetIFortuneTask() : null;
        IFortuneTask thisTask = Fortune != null ? Fortune.GetIFortuneTask() : null;
        if (cardTask == null || thisTask == null)
        {
            // True only when both tasks are null; one task against none is a mismatch.
            return cardTask == thisTask;
        }

        return cardTask.GetTypeDescription() == thisTask.GetTypeDescription();
    }
    
    protected override string GetCacheTitle()
    {
        // With no title from GetFortuneTitle the cached title is the empty string.
        IStringLibraryReader title = GetFortuneTitle();
        if (title != null)
        {
            return title.GetValue(StringLibrary);
        }
        else
        {
            return string.Empty;
        }
    }
    
    /// <summary>
    /// Created lazily once and reused by every fortune card; it discards whatever card it is
    /// handed.
    /// </summary>
    static Action<Card> s_onConfirmActivateFromLoadout;

    /// <summary>
    /// Loadout activation skips the zoom and runs the fortune directly; when CanActivate is false
    /// nothing happens.
    /// </summary>
    public override void LoadoutActivate()
    {
        if (CanActivate)
        {
            if (s_onConfirmActivateFromLoadout == null)
            {
                s_onConfirmActivateFromLoadout = (c) =>
                {
                    Discard(c);
                };
            }

            ActivateFortune(this, s_onConfirmActivateFromLoadout);
        }
    }
    
    protected override void OnActivate(Action<Card> a_callback)
    {
        CardZoom.ZoomData zoom = new CardZoom.ZoomData
        {
            Card = this,
            EventType = typeof(Fentera.CardEventAddCardToEncounter),
            Sting = Sting
        };

        // On arrival the fortune runs before any confirmation; otherwise a confirm action defers
        // it until the player confirms.
        if (m_activateOnArrival)
        {
            zoom.OnZoomArrived = (z) => OnZoomActivate(z != null ? z.Card as FortuneCard : null, a_callback);
        }
        else
        {
            zoom.ConfirmAction = (c) => OnConfirmActivate(c as FortuneCard, a_callback);
            // Common cards get a confirm time, 1.5 when the key data entry "TwitchGift" is 1 and
            // the zoom default otherwise; other rarities show a Continue prompt instead.
            if (Rarity == CardRarity.Common)
            {
                zoom.ConfirmTime = CardData.KeyData.GetInt("TwitchGift") == 1 ? 1.5f : CardZoom.DefaultConfirmTime;
            }
            else
            {
                zoom.ConfirmText = UIStrings.Instance.Continue;
            }
        }
        UI3D.Instance.CardZoom.Zoom(zoom);
    }

    /// <summary>
    /// Blocks this card's Selectable and runs this card's m_fortune, even though the activation
    /// check is made on a_card. Whether or not the fortune runs, control moves on to PostZoomEnter.
    /// </summary>
    void OnZoomActivate(FortuneCard a_card, Action<Card> a_callback)
    {
        UISelection.BlockSelection(Selectable);

        if(a_card != null && a_card.CanActivate && m_fortune != null)
        {
            m_fortune.Execute(() => PostZoomEnter(a_card, a_callback));
        }
        else
        {
            PostZoomEnter(a_card, a_callback);
        }
    }

    /// <summary>
    /// Shows a second zoom so the player can acknowledge the result; with no card the activation
    /// ends without a discard.
    /// </summary>
    void PostZoomEnter(FortuneCard a_card, Action<Card> a_callback)
    {
        if (a_card != null)
        {
            CardZoom.ZoomData zoom = new CardZoom.ZoomData
            {
                Card = a_card,
                ConfirmAction = (c) => OnZoomEnterConfirm(c as FortuneCard, a_callback)
            };

            if (Rarity == CardRarity.Common)
            {
                zoom.ConfirmTime = CardData.KeyData.GetInt("TwitchGift") == 1 ? 1.5f : CardZoom.DefaultConfirmTime;
            }
            else
            {
                zoom.ConfirmText = UIStrings.Instance.Continue;
            }
            UI3D.Instance.CardZoom.Zoom(zoom);
        }
        else
        {
            EndActivate(a_callback);
        }
    }

    /// <summary>
    /// The fortune has already run on this path, so confirmation leads straight to completion.
    /// </summary>
    void OnZoomEnterConfirm(FortuneCard a_card, Action<Card> a_callback)
    {
        if(a_card != null)
        {
            UISelection.BlockSelection(a_card.Selectable);
            OnActivateComplete(a_card, a_callback);
        }
        else
        {
            EndActivate(a_callback);
        }
    }
    
    /// <summary>
    /// If the card cannot activate or has no fortune, it still completes and is discarded without
    /// its effect. A null card ends the activation without a discard.
    /// </summary>
    void OnConfirmActivate(FortuneCard a_card, Action<Card> a_callback)
    {
        if(a_card != null)
        {
            UISelection.BlockSelection(a_card.Selectable);

            if(a_card.CanActivate && m_fortune != null)
            {
                ActivateFortune(a_card, a_callback);
            }
            else
            {
                OnActivateComplete(a_card, a_callback);
            }
        }
        else
        {
            EndActivate(a_callback);
        }
    }

    void ActivateFortune(FortuneCard a_card, Action<Card> a_callback)
    {
        m_fortune.Execute(() => OnActivateComplete(a_card, a_callback));
    }

    /// <summary>
    /// EndActivate runs first; the discard and the caller's callback only happen in the
    /// continuation EndActivate is given.
    /// </summary>
    void OnActivateComplete(FortuneCard a_card, Action<Card> a_callback)
    {
        EndActivate(c => DiscardAfterActivate(a_card, a_callback));
    }

    void DiscardAfterActivate(FortuneCard a_card, Action<Card> a_callback)
    {
        Discard(a_card);
        
        if (a_callback != null)
        {
            // The callback receives this card, not a_card.
            a_callback(this);
        }
    }
    
    /// <summary>
    /// Fallback order: an explicit Title that has a key; then the fortune task's title for this
    /// Type; then the equipment gain string if any keyword is Equipment; and finally Title as it
    /// is, which may be null or keyless.
    /// </summary>
    public IStringLibraryReader GetFortuneTitle()
    {
        if (Title == null ||
           !Title.HasKey)
        {
            Fortune fortune = m_fortune;
            if (fortune != null)
            {
                IFortuneTask task = fortune.GetIFortuneTask();
                if (task != null)
                {
                    return task.GetTitle(Type, FortuneStringLibrary.Instance);
                }
            }

            foreach (var keyword in Keywords)
            {
                if (keyword == Keyword.Equipment)
                {
                    return FortuneStringLibrary.Instance.EquipmentGain;
                }
            }
        }
        
        return Title;
    }

    /// <summary>
    /// Returns the same strings as SimpleTypeDesc.
    /// </summary>
    public IStringLibraryReader GetSubtitle()
    {
        FortuneStringLibrary stringLib = FortuneStringLibrary.Instance;
        switch (Type)
        {
            case FortuneType.Gain:
                return stringLib.Gain;
            case FortuneType.Pain:
                return stringLib.Pain;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    
    /// <summary>
    /// Points pricing is unsupported here and in Value, so only gold prices, paired with m_value,
    /// are valid.
    /// </summary>
    public Stat<int> Stat(ShopState.ShopCurrency a_currency)
    {
        if (a_currency == ShopState.ShopCurrency.Points)
        {
            throw new NotSupportedException();
        }
        else
        {
            return Player.Instance.Gold;
        }
    }

    public int Value(ShopState.ShopCurrency a_currency)
    {
        if (a_currency == ShopState.ShopCurrency.Points)
        {
            throw new NotSupportedException();
        }
        else
        {
            return m_value;
        }
    }
}
