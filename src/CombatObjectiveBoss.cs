/*
 * Completes when the spawner assigned to a configured boss monster card finishes. OnInit resolves
 * the card link and waits for the card to be given an active spawner. That handler detaches itself
 * and listens for the spawner's completion, whose final object and effect container go into the
 * success context.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;


[Name("Boss")]
public class CombatObjectiveBoss : CombatObjective {
    #region CombatObjectiveBoss_public_properties

    public override string SuccessVarName { get { return "Boss Success"; } }

    public override string Summary {
        get { return "Kill the Boss"; }
    }

    #endregion

    #region CombatObjectiveBoss_variables

    [UnityEngine.SerializeField] public BBParameter<CardLink> m_bossCard = new BBParameter<CardLink>();

    #endregion

    #region CombatObjectiveBoss_protected_methods

    protected override void OnInit(System.Action a_callback) {
        MonsterCard bossCard = m_bossCard.value.Resolve() as MonsterCard;
        bossCard.OnActiveSpawnerSet += OnActiveSpawnerSet;

        if (a_callback != null) {
            a_callback();
        }
    }

    private void OnActiveSpawnerSet(SpawnerCard a_card, AISpawner a_aiSpawner) {
        // One-shot: only the first spawner set on the card is followed.
        a_card.OnActiveSpawnerSet -= OnActiveSpawnerSet;
        a_aiSpawner.OnAISpawnerCompleted += OnSpawnerComplete;
    }
    #endregion

    #region CombatObjectiveBoss_private_methods

    private void OnSpawnerComplete (AISpawner a_spawner, UnityEngine.GameObject a_finalObject, ICombatEffectContainer a_finalEffectContainer) {
        CombatEncounter.CompleteContext completeContext = new CombatEncounter.CompleteContext {
            FinalObject = a_finalObject,
            FinalEffectContainer = a_finalEffectContainer,
            Success = true,
        };

        Complete(completeContext);
    }
    #endregion
}
