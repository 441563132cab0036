/// <summary>
/// Maps card types to the DeckManager deck that supplies them, and maps card and equipment types to
/// display-name key strings. Both name methods choose a base key with a switch and append _PLURAL
/// when asked. Unmatched values return an empty string.
/// </summary>
public static class CardUtils
{
    /// <summary>
    /// Reads DeckManager.Instance, so that singleton must exist. CardType.Upgrade and any other
    /// unlisted value have no case here and return null.
    /// </summary>
    public static CardContainer GetSourceContainer( CardType a_cardType )
    {
        CardContainer container = null;
        switch ( a_cardType )
        {
            case CardType.Encounter:
                container = DeckManager.Instance.EncounterDeck;
                break;

            case CardType.Monster:
                container = DeckManager.Instance.MonsterDeck;
                break;

            case CardType.Equipment:
                container = DeckManager.Instance.EquipmentDeck;
                break;

            case CardType.Gain:
                container = DeckManager.Instance.GainDeck;
                break;

            case CardType.Pain:
                container = DeckManager.Instance.PainDeck;
                break;

            case CardType.Blessing:
                container = DeckManager.Instance.BlessingDeck;
                break;

            case CardType.Curse:
                container = DeckManager.Instance.CurseDeck;
                break;
        }
        return container;
    }

    /// <summary>
    /// For example, Monster with a_plural true returns CARD_TYPE_NAME_MONSTER_PLURAL.
    /// </summary>
    public static string GetCardTypeString( CardType a_cardType, bool a_plural )
    {
        var typeString = string.Empty;
        switch ( a_cardType )
        {
            case CardType.Encounter:
                typeString = "CARD_TYPE_NAME_ENCOUNTER";
                break;

            case CardType.Monster:
                typeString = "CARD_TYPE_NAME_MONSTER";
                break;

            case CardType.Equipment:
                typeString = "CARD_TYPE_NAME_EQUIPMENT";
                break;

            case CardType.Gain:
                typeString = "CARD_TYPE_NAME_GAIN";
                break;

            case CardType.Blessing:
                typeString = "CARD_TYPE_NAME_BLESSING";
                break;

            case CardType.Curse:
                typeString = "CARD_TYPE_NAME_CURSE";
                break;

            case CardType.Upgrade:
                typeString = "CARD_TYPE_NAME_UPGRADE";
                break;

            case CardType.Pain:
                typeString = "CARD_TYPE_NAME_PAIN";
                break;
        }

        // The emptiness test keeps an unmatched type from returning _PLURAL on its own.
        if ( !string.IsNullOrEmpty( typeString ) )
        {
            if ( a_plural )
            {
                typeString += "_PLURAL";
            }
        }
        return typeString;
    }

    /// <summary>
    /// Same pattern for equipment types: Weapon with a_plural false gives
    /// CARD_EQUIPMENT_TYPE_NAME_WEAPON, and an unlisted type gives an empty string.
    /// </summary>
    public static string GetEquipmentCardTypeString( Equipment.EquipmentType a_equipmentType, bool a_plural )
    {
        var typeString = string.Empty;
        switch ( a_equipmentType )
        {
            case Equipment.EquipmentType.Weapon:
                typeString = "CARD_EQUIPMENT_TYPE_NAME_WEAPON";
                break;

            case Equipment.EquipmentType.Shield:
                typeString = "CARD_EQUIPMENT_TYPE_NAME_SHIELD";
                break;

            case Equipment.EquipmentType.Armour:
                typeString = "CARD_EQUIPMENT_TYPE_NAME_ARMOUR";
                break;

            case Equipment.EquipmentType.Helm:
                typeString = "CARD_EQUIPMENT_TYPE_NAME_HELM";
                break;

            case Equipment.EquipmentType.Artifact:
                typeString = "CARD_EQUIPMENT_TYPE_NAME_ARTIFACT";
                break;

            case Equipment.EquipmentType.Ring:
                typeString = "CARD_EQUIPMENT_TYPE_NAME_RING";
                break;
        }

        if ( !string.IsNullOrEmpty( typeString ) )
        {
            if ( a_plural )
            {
                typeString += "_PLURAL";
            }
        }
        return typeString;
    }
}
