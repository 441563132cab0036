/*
 * Readies the companion card through the spawner card system and ends the action once the readying
 * callback arrives.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Ready Companion")]
[Category("Companions")]
public class ReadyCompanionTask : ActionTaskCompanionCard {
    protected override void OnExecute() {
        CompanionCard companionCard = Card;
        if (companionCard != null) {
            SpawnerCard.ReadySpawnerCard(companionCard, OnReady);
        }
        else {
            // With no card, the same callback runs at once so the action still ends.
            OnReady(null);
        }
    }

    private void OnReady(SpawnerCard a_card) {
        EndAction();
    }
}
