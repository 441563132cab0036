/*
 * Adds a showcase gnome prop while an AI's running ActionSpawnAI is in showcase mode, which is
 * what Check tests. Once the spawn delay allows, Process creates the gnome model on an attach
 * node, plays the spawn action's showcase trigger on it, and takes one caged gnome and hides it.
 * The "hide_showcase_gnome" event or Complete then destroys the model and frees the caged gnome.
 * The running spawn action must still be there whenever its showcase name is read.
 */
using UnityEngine;
using System;
using Fentera;

public class ActionSpawnGoblinLobberShowcase : Fentera.Action, IActionCondition
{
	#region Parameters
	[SerializeField] Model m_modelPrefab;
	[SerializeField] string m_attachNode;
	#endregion

	#region Private Members
	/// <summary>
	/// The showcase copy and the caged gnome it stands in for are set and cleared together.
	/// </summary>
	private Model m_gnomeShowcaseModel;
	private Model m_gnomeProxyModel;
	private bool m_animationStarted;
	#endregion

	#region Action Interface
	private AIController Controller
	{
		get { return this.Actor.GetComponent<AIController>(); }
	}

	private AnimatorProxy Animator
	{
		get { return Controller.Animator; }
	}

	private CagedGnomes CagedGnomes
    {
		get { return Controller.Model.GetComponent<CagedGnomes>(); }
    }


	private ActionSpawnAI RunningSpawnAction
	{
		get { return this.Actor.GetRunningAction<ActionSpawnAI>(); }
	}
	#endregion

	#region Action Implementation
	public override bool Begin()
	{
		if (!base.Begin())
		{
			return false;
		}

		AnimatorEvents events = AnimatorEvents.Get(this.Animator);
		events.OnAnimationEvent += OnAnimationEvent;

		return true;
	}

	public override bool Process()
	{
		if(!base.Process())
		{
			return false;
		}

		if(!m_animationStarted)
		{
			ISpawnDelay gameState = Game.Instance.ActiveGameState as ISpawnDelay;
			if(gameState == null || gameState.StartSpawn || gameState.StartShowCaseSpawn)
			{
				m_animationStarted = true;

				Transform attachment = Controller.Model.FindAttachNode(m_attachNode);
				m_gnomeShowcaseModel = Model.Create(m_modelPrefab, attachment);
				// Unparenting and reparenting keep world scale, so the model ends with the
				// prefab's local scale as its world scale. Under an attach node scaled 2, its
				// local scale becomes 0.5.
				m_gnomeShowcaseModel.transform.parent = null;
				m_gnomeShowcaseModel.transform.localScale = m_modelPrefab.transform.localScale;
				m_gnomeShowcaseModel.transform.parent = attachment;
				// Plays the same showcase trigger as the boss's spawn action, so the gnome
				// animates in step with it.
				m_gnomeShowcaseModel.Animator.SetTrigger(RunningSpawnAction.ShowCaseAnimation);

				m_gnomeProxyModel = CagedGnomes.TakeGnome();
				m_gnomeProxyModel.gameObject.SetActive(false);
			}
		}

		return true;
	}

	public override void Complete()
	{
		AnimatorEvents events = AnimatorEvents.Get(this.Animator);
		events.OnAnimationEvent -= OnAnimationEvent;

		HideShowcaseGnome();
		// Reset, so the model is created again if the action runs again.
		m_animationStarted = false;

		base.Complete();
	}
	#endregion

	void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		// Only events from the running spawn action's showcase state are handled.
		if (!a_animatorEvents.IsEventFromState(RunningSpawnAction.ShowCaseAnimation, a_animationEvent))
		{
			return;
		}

		switch (a_animationEvent.stringParameter)
		{
			case "hide_showcase_gnome": 	HideShowcaseGnome(); 	break;
		}
	}

	private void HideShowcaseGnome()
	{
		// The null check makes hiding safe to repeat, since both the event and Complete call it.
		if(m_gnomeShowcaseModel != null)
		{
			Destroy(m_gnomeShowcaseModel.gameObject);
			m_gnomeShowcaseModel = null;

            CagedGnomes.FreeGnome(m_gnomeProxyModel);
            m_gnomeProxyModel = null;
		}
	}

    public int CheckCost
    {
        get { return 1; } // Cost is 1 since it depends on run time state rather than config atributes.
    }
    
    public bool Check()
	{
		// Passes only while an ActionSpawnAI is running on this actor and has chosen a showcase.
		ActionSpawnAI runningAction = RunningSpawnAction;
		if (object.ReferenceEquals(runningAction, null)) 
		{
			return false;
		}
		if(!runningAction.IsShowCase)
		{
			return false;
		}
		return true;
	}
}
