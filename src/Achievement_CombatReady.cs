/*
 * Unlocks when a challenge ends successfully and the player owns at least one non-default item in
 * each of the six equipment categories. Owned items are the equipped cards plus the reserve, minus
 * any card that appears in the challenge's default equipment.
 */
using System.Collections.Generic;
using System.Linq;

public class Achievement_CombatReady : Achievement
{
    public override void Load()
    {
        base.Load();
        ChallengeManager.OnChallengeCompleted += OnChallengeCompleted;
    }

    public override void Unload()
    {
        ChallengeManager.OnChallengeCompleted -= OnChallengeCompleted;
        base.Unload();
    }

    private void OnChallengeCompleted(Challenge a_challenge)
    {
        if (a_challenge.Status != Challenge.StatusType.Success && a_challenge.Status != Challenge.StatusType.SuccessToken)
            return;
        // Any card whose asset GUID appears in this default loadout is excluded below.
        List<Card> cardList = Enumerable.ToList<Card>((IEnumerable<Card>)a_challenge.DefaultEquipment.Cards);
        Inventory.Data inventoryData = Player.Instance.InventoryData;
        // Union merges equipped and reserve cards without duplicates. The Where keeps only cards
        // with no GUID match in the default loadout.
        List<EquipmentCard> list = Enumerable.ToList<EquipmentCard>(Enumerable.Where<EquipmentCard>(Enumerable.Union<EquipmentCard>((IEnumerable<EquipmentCard>)inventoryData.EquippedCards, (IEnumerable<EquipmentCard>)inventoryData.Reserve), 
        (EquipmentCard c) => {
            return !Enumerable.Any<Card>((IEnumerable<Card>)cardList, (d) => d.AssetGuid == c.AssetGuid);
        }));
        bool hasWeapon = false;
        bool hasShield = false;
        bool hasArmour = false;
        bool hasHelm = false;
        bool hasArtifact = false;
        bool hasRing = false;
        for (int index = 0; index < list.Count; ++index)
        {
            switch (list[index].EquipmentCategory)
            {
                case Equipment.EquipmentType.Weapon:
                    hasWeapon = true;
                    continue;
                case Equipment.EquipmentType.Shield:
                    hasShield = true;
                    continue;
                case Equipment.EquipmentType.Armour:
                    hasArmour = true;
                    continue;
                case Equipment.EquipmentType.Helm:
                    hasHelm = true;
                    continue;
                case Equipment.EquipmentType.Artifact:
                    hasArtifact = true;
                    continue;
                case Equipment.EquipmentType.Ring:
                    hasRing = true;
                    continue;
                default:
                    // A category outside these six throws, and the exception leaves the completion
                    // handler without unlocking.
                    throw new System.NotSupportedException();
            }
        }
        // All six flags must be set. For example, a set with everything but a ring returns here.
        if (!hasWeapon || !hasShield || (!hasArmour || !hasHelm) || (!hasArtifact || !hasRing))
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }
}
