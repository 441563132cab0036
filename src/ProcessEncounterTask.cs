/*
 * Runs an encounter card's encounter without player choices. OnExecute ends at once unless the
 * agent card is an EncounterCard; otherwise a coroutine loads the prefab, instantiates it and runs
 * its behaviour with the owner as source. Each time the encounter sets a page, option 0 is
 * executed on the next frame. When the behaviour completes, or the load cannot start, the instance
 * is destroyed and the action ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using System.Collections;
using System.Collections.Generic;

[Name("Process Encounter"), Category("Card")]
public class ProcessEncounterTask : ActionTaskCard
{
    /// <summary>
    /// Load handle kept on the task and reused for every run.
    /// </summary>
    private Encounter.PrefabLoad m_encounterPrefabLoad = new Encounter.PrefabLoad();

    public override IEnumerable<string> IconNames
    {
        get
        {
            yield return "task_graph";
        }
    }

    protected override string info
    {
        get
        {
            string displayCard = "Card";

            if (OverrideAgent != null)
            {
                displayCard = OverrideAgent.ToString();
            }

            return string.Format("Process {0}", displayCard);
        }
    }

    protected override void OnExecute()
    {
        EncounterCard encounterCard = Card as EncounterCard;

        if (encounterCard != null)
        {
            StartCoroutine(ProcessEncounter(encounterCard));
        }
        else
        {
            EndAction();
        }
    }

    private IEnumerator ProcessEncounter(EncounterCard a_encounterCard)
    {
        Encounter encounter;

        // If the load cannot start, the task finishes with no encounter.
        if (Encounter.StartPrefabLoad(a_encounterCard.EncounterAssetBundleLink, m_encounterPrefabLoad))
        {
            yield return StartCoroutine(Encounter.WaitForPrefabLoad(m_encounterPrefabLoad, null));

            encounter = UnityEngine.Object.Instantiate(m_encounterPrefabLoad.Prefab);
            encounter.OnCurrentPageSet += UpdatePage;
            IEncounterSource encounterSource = GetOwner<IEncounterSource>(ownerSystem);
            encounter.RunBehaviour(encounterSource, () => CompleteEncounter(encounter));
        }
        else
        {
            CompleteEncounter(null);
        }
    }

    private void UpdatePage(EncounterTree a_encounterTree, AnnouncementQueue a_announcementQueue, Page a_page)
    {
        // Every new page is answered automatically by executing its first option.
        StartCoroutine(UpdatePage(a_page));
    }

    private IEnumerator UpdatePage(Page a_page)
    {
        yield return null; // This wait is super important, since we're in the callback of the setter.
        a_page.ExecuteOption(0);
    }

    private void CompleteEncounter(Encounter a_encounter)
    {
        // Null when the load never started, so there is nothing to destroy.
        if (a_encounter != null)
        {
            UnityEngine.Object.Destroy(a_encounter.gameObject);
        }

        EndAction();
    }
}
