/*
 * On entry, runs the serialized helper's scene customisation coroutine and, once it finishes,
 * switches the game to GameState_Customisation_Out; exiting only logs.
 */
using UnityEngine;
using System.Collections;
using Fentera;
using Fentera.UI;
using Fentera.Cameras;

public class GameState_Customisation : GameState
{
    [SerializeField]
    CustomisationHelper m_CustomisationHelper;

    protected override void OnEnter()
    {
        Debug.Log("GameState_Customisation.OnEnter");
        StartCoroutine(DoCustomisation());
    }

    protected override void OnExit()
    {
        Debug.Log("GameState_Customisation.OnExit");
    }

    IEnumerator DoCustomisation()
    {
        yield return StartCoroutine(m_CustomisationHelper.DoSceneCustomisation());
        Game.Instance.SetActiveGameState<GameState_Customisation_Out>();
    }
}
