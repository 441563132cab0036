/*
 * Inspector-set configuration for a dungeon setup: encounter, challenge and companion card links,
 * a map layout definition, a starting discard set, equipment, modifier, utility, reserve and
 * companion decks, addon sets, a challenge tier and a spice link. Only the dungeon type is exposed
 * to other code; every other field is serialized data with no accessor in this class.
 */
using NodeCanvas.Framework;
using UnityEngine;
using UnityEngine.Serialization;

public class DevDungeonSettings : MonoBehaviour
{
    [SerializeField, AssetLinkType(typeof(EncounterCard))]
    private CardLink[] m_encounterCardPrefabs;

    [SerializeField, AssetLinkType(typeof(ChallengeCard))]
    private CardLink m_challengeCardPrefab;

    [SerializeField, AssetLinkType(typeof(CompanionCard))]
    private CardLink m_companionCardPrefab;

    /// <summary>
    /// FormerlySerializedAs lets assets serialized under the field name m_mapLayoutData still load
    /// their value into this field.
    /// </summary>
    [SerializeField, FormerlySerializedAs("m_mapLayoutData")]
    private MapLayoutDefinitionLink m_mapLayoutDefinition;

    [SerializeField]
    private CardSetLink m_initialDiscardCardSet;

    [SerializeField]
    private bool m_useCompanion;

    [SerializeField, AssetLinkType(typeof(EquipmentCard))]
    private CardLink[] m_equipmentLoadout;

    [SerializeField, AssetLinkType(typeof(ModifierCard))]
    private CardLink[] m_modifierLoadout;

    [SerializeField, AssetLinkType(typeof(UtilityCard))]
    private CardLink[] m_utilityLoadout;

    [SerializeField, AssetLinkType(typeof(EquipmentCard))]
    private CardLink[] m_reserve;

    [SerializeField, AssetLinkType(typeof(CompanionCard))]
    private CardLink[] m_companionDeck;

    [SerializeField]
    private AddonSetLink[] m_addonSets;

    [SerializeField]
    private int m_challengeTier;

    [SerializeField]
    private Challenge.DungeonType m_dungeonType;

    [SerializeField]
    private bool m_fillReserve;

    [SerializeField]
    private SpiceLink m_spicePrefab;

    /// <summary>
    /// The only accessor in this class; the other settings are serialized but cannot be read
    /// through this type.
    /// </summary>
    public Challenge.DungeonType DungeonType
    {
        get
        {
            return m_dungeonType;
        }
    }
}
