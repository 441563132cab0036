/*
 * Unlocks as soon as the player equips the card whose asset GUID matches m_card. The equip handler
 * is attached in Load and removed in Unload.
 */
using UnityEngine;

public class Achievement_BloodPact : Achievement
{
    [SerializeField]
    private CardLink m_card;

    public override void Load()
    {
        base.Load();
        Inventory.OnEquip += OnInventoryEquip;
    }

    public override void Unload()
    {
        Inventory.OnEquip -= OnInventoryEquip;
        base.Unload();
    }

    private void OnInventoryEquip(EquipmentCard a_card)
    {
        if (a_card.AssetGuid != m_card.AssetGuid)
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }
}
