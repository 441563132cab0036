/*
 * Supplies a nested encounter chosen at run time from the current player's companion card,
 * resolved through that card's campfire power link. LazyInstantiate is true, so
 * EncounterTree.OnInstanced skips this node, and the prefab is null when there is no player or no
 * companion card.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Companion Campfire Encounter")]
[Icon("BT")]
public class CompanionCampfirePowerEncounterNode : EncounterNode
{
    #region Properties

    public override bool LazyInstantiate { get { return true; } }

    public override Encounter EncounterPrefab
    {
        get
        {
            Player player = Player.Instance;
            if (player != null)
            {
                CompanionCard companionCard = player.CompanionCard;
                if (companionCard != null)
                {
                    return AssetBundleLinkAttribute.Resolve<Encounter>(companionCard.CampfirePowerEncounterPrefabLink);
                }
            }
            return null;
        }
    }

    #endregion Properties
}
