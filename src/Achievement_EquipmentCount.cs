/*
 * Unlocks once the player owns at least m_num non-default equipment cards across the whole
 * inventory. The count is taken again on every equip or reserve event.
 */
using UnityEngine;

public class Achievement_EquipmentCount : Achievement
{
    [SerializeField]
    private int m_num;

    public override void Load()
    {
        base.Load();
        Inventory.OnEquip += OnEquip;
        Inventory.OnReserve += OnReserve;
    }

    public override void Unload()
    {
        Inventory.OnEquip -= OnEquip;
        Inventory.OnReserve -= OnReserve;
        base.Unload();
    }

    protected override void CheckCompletion()
    {
        int count = 0;
        Player instance = Player.Instance;
        if ((Object)instance != (Object)null)
        {
            // Default cards are not counted. Without a Player the count stays 0, so the
            // achievement then unlocks only if m_num is 0 or less.
            foreach (EquipmentCard allEquipmentCard in instance.InventoryData.AllEquipmentCards)
            {
                if (!allEquipmentCard.CardData.Default)
                    ++count;
            }
        }
        if (count < m_num)
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }

    /// <summary>
    /// Equip and reserve events both rerun the full count instead of tracking a running total.
    /// </summary>
    private void OnEquip(EquipmentCard a_card)
    {
        CheckCompletion();
    }

    private void OnReserve(EquipmentCard a_card)
    {
        CheckCompletion();
    }
}
